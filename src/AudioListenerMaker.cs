/*
 * Creates one audio listener from a prefab and moves it during physics updates to the point of
 * interest. The first choice is a camera-event point, then a helicopter end point, then the target
 * of CameraFollowTarget or CameraFollowTargetVehicle found on this object. The Set and Stop
 * methods switch the first two overrides on and off.
 */
using UnityEngine;

/// <summary>
/// Audio listener maker.
/// Creates an audio listener from an audio listener prefab and positions it
/// to follow the character when the level is a singleplayer game.
/// In multiplayer the localplayer's audiolistener will be it.
/// </summary>

public class AudioListenerMaker : MonoBehaviour
{
	public Transform audioListenerPrefab;
	private Transform myAudioListener;
	private CameraFollowTarget cameraFollowTarget;
	private CameraFollowTargetVehicle cameraFollowTargetVehicle;
	
	private bool isFollowingHelicopterEndPoint = false;
	private Transform helicopterEndPoint;
	
	private bool isFollowingCameraEvent = false;
	private Transform cameraEventPoint;
	
	/// <summary>
	/// Guards against creating a second listener, because GetAudioListener can call MyStart before
	/// Start runs.
	/// </summary>
	private bool isStarted = false;
	
	void Start()
	{
		if(!isStarted) MyStart();
	}
	
	private void MyStart()
	{
		isStarted = true;
		myAudioListener = Instantiate(audioListenerPrefab, this.transform.position, audioListenerPrefab.rotation) as Transform;	
		
		cameraFollowTarget = GetComponent<CameraFollowTarget>();
		cameraFollowTargetVehicle = GetComponent<CameraFollowTargetVehicle>();
	}
	
	void FixedUpdate()
	{
		// The checks run in priority order. A flag whose target has become null falls through to
		// the next source, and if no source applies the listener stays where it was.
		if(isFollowingCameraEvent && cameraEventPoint != null)
		{
			myAudioListener.position = cameraEventPoint.position;
		}
		else if(isFollowingHelicopterEndPoint && helicopterEndPoint != null)
		{
			// Every source except the camera-event point is offset 2 units upward.
			myAudioListener.position = helicopterEndPoint.position + new Vector3(0, 2, 0);	
		}
		else if(cameraFollowTarget != null && cameraFollowTarget.target != null)
		{
			myAudioListener.position = cameraFollowTarget.target.position + new Vector3(0, 2, 0);
		}
		else if(cameraFollowTargetVehicle != null && cameraFollowTargetVehicle.target != null)
		{
			myAudioListener.position = cameraFollowTargetVehicle.target.position + new Vector3(0, 2, 0);
		}
	}
	
	public void SetHelicopterEndPointFollow(Transform target)
	{
		helicopterEndPoint = target;
		isFollowingHelicopterEndPoint = true;
	}
	
	public void StopHelicopterEndPointFollow()
	{
		isFollowingHelicopterEndPoint = false;
	}
	
	public void SetCameraEventPointFollow(Transform target)
	{
		cameraEventPoint = target;
		isFollowingCameraEvent = true;
	}
	
	public void StopCameraEventPointFollow()
	{
		isFollowingCameraEvent = false;
	}	
	
	public Vector3 GetAudioListenerPosition()
	{
		if(myAudioListener != null)
		{
			return myAudioListener.position;
		}
		
		// Before the listener exists, this returns the origin.
		return Vector3.zero;
	}
	
	public Transform GetAudioListener()
	{
		// This creates the listener on demand, so callers that run before Start still get a valid
		// Transform.
		if(myAudioListener == null) MyStart();	
		return myAudioListener;
	}
}
