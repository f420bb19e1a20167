using UnityEngine;

/// <summary>
/// A glowing point of the boot camp course that a soldier must reach.
/// </summary>
public class TutorialPoint : MonoBehaviour
{
	public void ActivatePoint()
	{
		gameObject.SetActive(true);
	}

	public void DeactivatePoint()
	{
		gameObject.SetActive(false);
	}
}
