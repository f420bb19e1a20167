using UnityEngine;

/// <summary>
/// A glowing point of the boot camp course that a soldier must reach. It is off (no glow, its
/// trigger closed) until BootCamp turns it on for the step that leads to it; then its renderers
/// and particle emitters glow and the first soldier to enter its trigger moves the tutorial (the
/// BootCamp on the object tagged LevelEnd) on to its next task, which turns the point off again.
/// A point turned on where a soldier already stands counts at once.
/// </summary>
public class TutorialPoint : MonoBehaviour
{
	private bool isPointActive = false;

	void Awake()
	{
		SetGlowAndTrigger(false);
	}

	public void ActivatePoint()
	{
		isPointActive = true;
		SetGlowAndTrigger(true);
	}

	public void DeactivatePoint()
	{
		isPointActive = false;
		SetGlowAndTrigger(false);
	}

	void OnTriggerEnter(Collider other)
	{
		if(isPointActive && other.transform.tag == "Soldier")
		{
			// Only the first soldier counts, even when several enter together.
			isPointActive = false;
			GameObject.FindGameObjectWithTag("LevelEnd").GetComponent<BootCamp>().NextTask();
		}
	}

	/// <summary>
	/// The trigger is opened anew on each activation, so a soldier standing in it enters it then.
	/// </summary>
	private void SetGlowAndTrigger(bool on)
	{
		if(collider != null)
		{
			collider.enabled = on;
		}
		foreach(Renderer glow in GetComponentsInChildren<Renderer>())
		{
			glow.enabled = on;
		}
		foreach(ParticleEmitter glow in GetComponentsInChildren<ParticleEmitter>())
		{
			glow.emit = on;
		}
	}
}
