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
	
	public void Hide2DObjects()
	{
		iTween.MoveTo(twoDeeElements.gameObject, twoDeeShownPosition + hide2DOffset, hideDuration);
	}
}
