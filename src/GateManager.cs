using UnityEngine;

/// <summary>
/// A gate of the boot camp course, closed until the tutorial opens it: opening it takes away what
/// blocks the way (its colliders, its own and its children's), plays its opening animation and its
/// sound (its AudioSource). It opens once.
/// </summary>
public class GateManager : MonoBehaviour
{
	private bool isOpen = false;

	public void OpenGate()
	{
		if(isOpen)
		{
			return;
		}
		isOpen = true;
		foreach(Collider c in GetComponentsInChildren<Collider>())
		{
			c.enabled = false;
		}
		if(animation != null)
		{
			animation.Play("open", PlayMode.StopAll);
		}
		if(audio != null)
		{
			audio.Play();
		}
	}
}
