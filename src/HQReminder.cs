using UnityEngine;

/// <summary>
/// The highlight on the HUD's HQ button that reminds the player of the shop; it goes once the HQ
/// is opened.
/// </summary>
public class HQReminder : MonoBehaviour
{
	public void CheckAndDestroyHightlight()
	{
		Destroy(gameObject);
	}
}
