using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A moving enemy barrack. It knows the soldiers it watches; ones that arrive during the level are
/// added.
/// </summary>
public class MovingBarrack : MonoBehaviour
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
