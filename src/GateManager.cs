using UnityEngine;

/// <summary>
/// A gate of the boot camp course, closed until the tutorial opens it: opening it takes away what
/// blocks the way (its colliders) and plays its opening animation.
/// </summary>
public class GateManager : MonoBehaviour
{
	public void OpenGate()
	{
		foreach(Collider c in GetComponentsInChildren<Collider>())
		{
			c.enabled = false;
		}
		if(animation != null)
		{
			animation.Play("open", PlayMode.StopAll);
		}
	}
}
