using UnityEngine;

/// <summary>
/// Puts markers on the HUD of a mission (the ObjectMarkers object): the extraction zone's, once
/// the zone is shown. The marker stays where the main camera sees the zone's marker point, kept
/// inside the screen by edgeMargin pixels so a zone out of sight is shown at the edge, and goes
/// away with the zone. hudCamera is the camera that draws the HUD.
/// </summary>
public class MapMarkerSpawner : MonoBehaviour
{
	public Transform extractionMarkerPrefab;
	public Camera hudCamera;
	public float edgeMargin = 20.0f;

	private Transform extractionTracker;
	private Transform extractionMarker;

	public void SpawnExtractionMarker(Transform marker)
	{
		if(marker == null)
		{
			return;
		}
		if(extractionMarker == null)
		{
			extractionMarker = (Transform)Instantiate(extractionMarkerPrefab, transform.position, extractionMarkerPrefab.rotation);
			extractionMarker.parent = transform;
		}
		extractionTracker = marker;
		PlaceMarker();
	}

	void LateUpdate()
	{
		if(extractionMarker == null)
		{
			return;
		}
		if(extractionTracker == null)
		{
			Destroy(extractionMarker.gameObject);
			extractionMarker = null;
			return;
		}
		PlaceMarker();
	}

	private void PlaceMarker()
	{
		Camera mainCamera = Camera.main;
		if(mainCamera == null || hudCamera == null)
		{
			return;
		}
		Vector3 screen = mainCamera.WorldToScreenPoint(extractionTracker.position);
		screen.x = Mathf.Clamp(screen.x, edgeMargin, Screen.width - edgeMargin);
		screen.y = Mathf.Clamp(screen.y, edgeMargin, Screen.height - edgeMargin);
		screen.z = hudCamera.transform.InverseTransformPoint(transform.position).z;
		extractionMarker.position = hudCamera.ScreenToWorldPoint(screen);
	}
}
