using UnityEngine;

/// <summary>
/// A soldier of the boot camp's shooting range who shoots at the targets for show.
/// </summary>
public class TutorialSoldierDummy : MonoBehaviour
{
	private bool isShooting = false;

	public void StartShooting()
	{
		isShooting = true;
	}
}
