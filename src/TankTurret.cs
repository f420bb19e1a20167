using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The turret of an enemy tank; it fires only while canShoot is set. It knows the soldiers it
/// watches; ones that arrive during the level are added.
/// </summary>
public class TankTurret : MonoBehaviour
{
	public bool canShoot = true;

	private List<GameObject> observeTargets = new List<GameObject>();

	public void AddObserveTarget(GameObject target)
	{
		if(target != null)
		{
			observeTargets.Add(target);
		}
	}
}
