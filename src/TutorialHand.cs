using UnityEngine;

/// <summary>
/// The pointing hand of the boot camp (tagged TutorialHand): it taps towards what it points at,
/// pointDistance along pointDirection and back every tapTime seconds. It stands still while the
/// game's menus are open (Pause) and taps on after Unpause. Only its own tap is added to its
/// position, so it can be moved meanwhile.
/// </summary>
public class TutorialHand : MonoBehaviour
{
	public Vector3 pointDirection = new Vector3(0.0f, -1.0f, 0.0f);
	public float pointDistance = 0.5f;
	public float tapTime = 1.0f;

	private bool isPaused = false;
	private float tapPhase = 0.0f;
	private Vector3 tapOffset = Vector3.zero;

	void Update()
	{
		if (isPaused)
		{
			return;
		}
		tapPhase = Mathf.Repeat(tapPhase + Time.deltaTime / tapTime, 1.0f);
		Vector3 offset = pointDirection.normalized * pointDistance * Mathf.Sin(tapPhase * Mathf.PI);
		transform.position += offset - tapOffset;
		tapOffset = offset;
	}

	public void Pause()
	{
		isPaused = true;
	}

	public void Unpause()
	{
		isPaused = false;
	}
}
