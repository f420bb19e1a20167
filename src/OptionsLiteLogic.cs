using UnityEngine;

/// <summary>
/// The options panel opened over the mission map (options/OptionsLitePrefab): it slides down into
/// view when made and slides back up and is removed when closed. It moves on real time, as the
/// game is paused under the map.
/// </summary>
public class OptionsLiteLogic : MonoBehaviour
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
		iTween.MoveTo(gameObject, iTween.Hash("position", shownPosition + hideOffset, "time", hideDuration, "easeType", "linear", "ignoretimescale", true,
			"oncomplete", "Remove", "oncompletetarget", gameObject));
	}

	private void Remove()
	{
		Destroy(gameObject);
	}
}
