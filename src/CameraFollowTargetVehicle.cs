using UnityEngine;

/// <summary>
/// The camera of the vehicle missions: it keeps behind and above its target vehicle, turning with
/// it, and looks at it.
/// </summary>
public class CameraFollowTargetVehicle : MonoBehaviour
{
	public Transform target;
	public float distance = 60.0f;
	public float height = 50.0f;
	public float damping = 2.0f;

	void LateUpdate()
	{
		if(target == null)
		{
			return;
		}
		Vector3 back = -target.forward;
		back.y = 0.0f;
		Vector3 wanted = target.position + back.normalized * distance + Vector3.up * height;
		transform.position = Vector3.Lerp(transform.position, wanted, Mathf.Clamp01(damping * Time.deltaTime));
		transform.LookAt(target);
	}
}
