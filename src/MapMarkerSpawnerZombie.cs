using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Puts markers on the map of a bonus ("zombie") mission: each supply drop that comes down.
/// </summary>
public class MapMarkerSpawnerZombie : MonoBehaviour
{
	private List<Transform> airDropTrackers = new List<Transform>();

	public void SpawnAirDropMarker(Transform tracker)
	{
		if(tracker != null)
		{
			airDropTrackers.Add(tracker);
		}
	}
}
