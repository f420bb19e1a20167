using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A water area: soldiers wade through it at their water speed. It knows the soldiers it watches;
/// ones that arrive during the level are added.
/// </summary>
public class ColliderTriggerMovementSpeed : MonoBehaviour
{
	private List<GameObject> soldiers = new List<GameObject>();

	public void AddSoldierToFollowArray(GameObject soldier)
	{
		if(soldier != null && !soldiers.Contains(soldier))
		{
			soldiers.Add(soldier);
		}
	}
}
