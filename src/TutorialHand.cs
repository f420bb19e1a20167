using UnityEngine;

/// <summary>
/// The pointing hand of the boot camp (tagged TutorialHand); it stands still while the game's
/// menus are open.
/// </summary>
public class TutorialHand : MonoBehaviour
{
	private bool isPaused = false;

	public void Pause()
	{
		isPaused = true;
	}

	public void Unpause()
	{
		isPaused = false;
	}
}
