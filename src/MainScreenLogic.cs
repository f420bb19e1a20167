using UnityEngine;

/// <summary>
/// The main screen: its 3D scene and its 2D buttons, which slide away when a screen opens over it
/// and come back with the whole screen.
/// </summary>
public class MainScreenLogic : MonoBehaviour
{
	private readonly Vector3 hide2DOffset = new Vector3(0, -200, 0);
	private readonly float showDuration = 0.5f;
	private readonly float hideDuration = 0.5f;
	
	public Transform twoDeeElements;
	public GameObject topBar;
	
	private Vector3 twoDeeShownPosition;
	
	void Awake()
	{
		// The game starts at the main screen: the saved progress is read once, which also starts the achievements.
		if (!MenuProperties.mainMenuLoaded)
		{
			SaveSystem.Load();
			MenuProperties.mainMenuLoaded = true;
		}
	}
	
	void Start()
	{
		twoDeeShownPosition = twoDeeElements.position;
	}
	
	public void Show3Dand2DObjects()
	{
		gameObject.SetActiveRecursively(true);
		iTween.MoveTo(twoDeeElements.gameObject, twoDeeShownPosition, showDuration);
	}
	
	/// <summary>
	/// The play button: the top bar shows the map and comes into view.
	/// </summary>
	public void PlayButton()
	{
		TopBarLogic topBarLogic = topBar.GetComponent<TopBarLogic>();
		topBarLogic.SetState(TopBarLogic.TopBarState.MapScreen);
		topBarLogic.AnimateIn();
	}
	
	public void Hide2DObjects()
	{
		iTween.MoveTo(twoDeeElements.gameObject, twoDeeShownPosition + hide2DOffset, hideDuration);
	}
}
