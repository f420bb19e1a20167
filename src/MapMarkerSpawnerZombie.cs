using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Puts markers on the HUD of a bonus ("zombie") mission (the ObjectMarkers object): one for each
/// supply drop that comes down. A marker stays where the main camera sees its drop's tracker,
/// kept inside the screen by edgeMargin pixels so a drop out of sight is shown at the edge, and
/// goes away with the tracker when the drop is collected. hudCamera is the camera that draws the
/// HUD.
/// </summary>
public class MapMarkerSpawnerZombie : MonoBehaviour
{
	public Transform airDropMarkerPrefab;
	public Camera hudCamera;
	public float edgeMargin = 20.0f;

	private List<Transform> airDropTrackers = new List<Transform>();
	private List<Transform> airDropMarkers = new List<Transform>();

	public void SpawnAirDropMarker(Transform tracker)
	{
		if (tracker == null)
		{
			return;
		}
		Transform marker = (Transform)Instantiate(airDropMarkerPrefab, transform.position, airDropMarkerPrefab.rotation);
		marker.parent = transform;
		airDropTrackers.Add(tracker);
		airDropMarkers.Add(marker);
		PlaceMarker(tracker, marker);
	}

	void LateUpdate()
	{
		for (int i = airDropTrackers.Count - 1; i >= 0; i--)
		{
			if (airDropTrackers[i] == null)
			{
				if (airDropMarkers[i] != null)
				{
					Destroy(airDropMarkers[i].gameObject);
				}
				airDropTrackers.RemoveAt(i);
				airDropMarkers.RemoveAt(i);
			}
			else
			{
				PlaceMarker(airDropTrackers[i], airDropMarkers[i]);
			}
		}
	}

	private void PlaceMarker(Transform tracker, Transform marker)
	{
		Camera mainCamera = Camera.main;
		if (mainCamera == null || hudCamera == null || marker == null)
		{
			return;
		}
		Vector3 screen = mainCamera.WorldToScreenPoint(tracker.position);
		screen.x = Mathf.Clamp(screen.x, edgeMargin, Screen.width - edgeMargin);
		screen.y = Mathf.Clamp(screen.y, edgeMargin, Screen.height - edgeMargin);
		screen.z = hudCamera.transform.InverseTransformPoint(transform.position).z;
		marker.position = hudCamera.ScreenToWorldPoint(screen);
	}
}
