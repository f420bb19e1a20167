using UnityEngine;

/// <summary>
/// The options screen (options/OptionsPrefab), opened over the map or squad screen by the top bar:
/// it slides down into view when made and slides back up and is removed when closed.
/// </summary>
public class OptionsLogic : MonoBehaviour
{
	private readonly Vector3 hideOffset = new Vector3(0, 200, 0);
	private readonly float showDuration = 0.3f;
	private readonly float hideDuration = 0.2f;
	
	private Vector3 shownPosition;
	
	void Awake()
	{
		shownPosition = transform.position;
	}
	
	void Start()
	{
		transform.position = shownPosition + hideOffset;
		iTween.MoveTo(gameObject, iTween.Hash("position", shownPosition, "time", showDuration, "easeType", "linear", "ignoretimescale", true));
	}
	
	/// <summary>
	/// Closes the options: they slide away and are destroyed once out of view.
	/// </summary>
	public void ResetToHiddenState()
	{
		iTween.MoveTo(gameObject, iTween.Hash("position", shownPosition + hideOffset, "time", hideDuration, "easeType", "linear", "ignoretimescale", true));
		Destroy(gameObject, hideDuration);
	}
}
