using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The gun turret of an enemy technical. It knows the soldiers it watches; ones that arrive during
/// the level are added.
/// </summary>
public class TechnicalTurret : MonoBehaviour
{
	private List<GameObject> observeTargets = new List<GameObject>();

	public void AddObserveTarget(GameObject target)
	{
		if(target != null)
		{
			observeTargets.Add(target);
		}
	}
}
