using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A water area (tagged Water, its collider the water's extent): the characters it follows wade
/// while they stand in it (isWaterWalking, so they walk at their water speed) and walk normally
/// again when they leave it. It follows the characters of the level; soldiers who arrive during the
/// level are added.
/// </summary>
public class ColliderTriggerMovementSpeed : MonoBehaviour
{
	private List<GameObject> soldiers = new List<GameObject>();
	private List<CharacterBase> wading = new List<CharacterBase>();

	void Start()
	{
		foreach(CharacterBase character in FindObjectsOfType<CharacterBase>())
		{
			AddSoldierToFollowArray(character.gameObject);
		}
	}

	public void AddSoldierToFollowArray(GameObject soldier)
	{
		if(soldier != null && !soldiers.Contains(soldier))
		{
			soldiers.Add(soldier);
		}
	}

	void Update()
	{
		if(collider == null)
		{
			return;
		}
		Bounds area = collider.bounds;
		foreach(GameObject soldier in soldiers)
		{
			CharacterBase character = soldier != null ? soldier.GetComponent<CharacterBase>() : null;
			if(character == null)
			{
				continue;
			}
			Vector3 position = character.transform.position;
			bool inside = position.x >= area.min.x && position.x <= area.max.x && position.z >= area.min.z && position.z <= area.max.z;
			// Only the area a character waded into takes him out of the water again.
			if(inside && !wading.Contains(character))
			{
				wading.Add(character);
				character.isWaterWalking = true;
			}
			else if(!inside && wading.Contains(character))
			{
				wading.Remove(character);
				character.isWaterWalking = false;
			}
		}
	}
}
