using UnityEngine;

/// <summary>
/// Brings the main camera close to the squad (at the end of the boot camp) or takes it back:
/// CameraFollowTarget's distance and height ease toward the near values, or back to the ones it
/// had, at zoomSpeed per second.
/// </summary>
public class CameraZoom : MonoBehaviour
{
	public float nearDistance = 40.0f;
	public float nearHeight = 30.0f;
	public float zoomSpeed = 1.0f;

	private CameraFollowTarget cameraFollowTarget;
	private float farDistance;
	private float farHeight;
	private bool isNear = false;

	void Start()
	{
		cameraFollowTarget = GetComponent<CameraFollowTarget>();
		if(cameraFollowTarget != null)
		{
			farDistance = cameraFollowTarget.distance;
			farHeight = cameraFollowTarget.height;
		}
	}

	public void SetCameraNear(bool near)
	{
		isNear = near;
	}

	void Update()
	{
		if(cameraFollowTarget == null)
		{
			return;
		}
		float t = Mathf.Clamp01(zoomSpeed * Time.deltaTime);
		cameraFollowTarget.distance = Mathf.Lerp(cameraFollowTarget.distance, isNear ? nearDistance : farDistance, t);
		cameraFollowTarget.height = Mathf.Lerp(cameraFollowTarget.height, isNear ? nearHeight : farHeight, t);
	}
}
