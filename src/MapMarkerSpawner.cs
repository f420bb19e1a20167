using UnityEngine;

/// <summary>
/// Puts markers on the mission map (the ObjectMarkers object under the HUD): the extraction zone
/// once it is shown.
/// </summary>
public class MapMarkerSpawner : MonoBehaviour
{
	private Transform extractionMarker;

	public void SpawnExtractionMarker(Transform marker)
	{
		extractionMarker = marker;
	}
}
