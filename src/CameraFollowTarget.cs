/*
 * Moves the main camera after a soldier each frame. LateUpdate eases a look point and the camera
 * height toward a spot ahead of the target, sets the camera back from it, adds a pan offset, aims
 * it and clamps x and z to the level bounds. With no target, it looks for a Soldier-tagged object
 * on a cooldown. The bounds start wide and are computed once play is on, by casting rays through
 * screen points and measuring the level terrain; the fog made at Start stays hidden until then.
 * Shake records its time so that aiming pauses while iTween rotates the camera.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Troopers/Camera/CameraFollowTarget")]
public class CameraFollowTarget : MonoBehaviour {
	
	// The distance in the x-z plane to the target
	public float distance = 110.0f;
	// the height we want the camera to be above the target
	public float height = 75.0f;
	public float heightDamping = 2.0f;
	public float moveDamping = 1.2f;
	
	/// <summary>
	/// Wide defaults, so the clamping in LateUpdate has no effect until SetCameraBounds replaces
	/// them.
	/// </summary>
	float cameraMinX = -1000;
	float cameraMaxX = 1000;
	float cameraMinZ = -1000;
	float cameraMaxZ = 1000;
	
	/// <summary>
	/// Added after the view margins; positive minimums and negative maximums pull each bound
	/// inward.
	/// </summary>
	public float boundsOffsetMinX = 1f;
	public float boundsOffsetMaxX = -1f;
	public float boundsOffsetMinZ = 1f;
	public float boundsOffsetMaxZ = -1f;
	
	Transform myTransform;
	
	public Transform target;
	/// <summary>
	/// Counts down only while there is no target; at zero a search runs and the counter resets, so
	/// with the default of 4 a search happens every 4 seconds.
	/// </summary>
	float getNewTargetCooldownCounter;
	public float getNewTargetCooldown = 4f;

	public float centerDistance = 20f;
	public float centerOffsetVertical = 5f;
	Vector3 wantedPoint = new Vector3();
	
	Vector3 cameraPan = new Vector3(0,0,0);
	
	/// <summary>
	/// Once set, the forced search in LateUpdate is skipped. GetNewTarget sets it only when a
	/// soldier is found, so a failed search is retried every frame.
	/// </summary>
	bool isTargetSearched;
	
	bool isCameraBoundsSet;
	
	public GameObject levelBoundsTestCollider;
	GameObject myLevelBoundsTestCollider;
	
	
	float lastShakeTime;
	
	GameObject fog;

	public bool isHelicopterMission;

	void Awake() {
	    myTransform = transform;
		LevelStatics.myMainCamera = myTransform.camera;
	}
	
	// Use this for initialization
	void Start () {
		
		GameObject settings = GameObject.FindGameObjectWithTag("Settings");
		if(settings != null)
		{
			LevelSettings ls = settings.GetComponent<LevelSettings>();
			if(ls != null)
			{
				fog = ls.InstantiateFog(myTransform, LevelSettings.CameraType.Main);
				// The fog stays hidden until the level bounds are set in LateUpdate.
				DisableFog();
			}
		}
	
		// Start reads target without a check, so a target must be assigned before Start. Seeding
		// the look point at the target keeps the first frames from sweeping in from the origin.
		wantedPoint.x = target.transform.position.x;
		wantedPoint.y = target.transform.position.y;
		wantedPoint.z = target.transform.position.z;
		
		getNewTargetCooldownCounter = getNewTargetCooldown;
		
		// Backdating the last shake lets LookAt run from the very first frame.
		lastShakeTime = Time.time - GameSettings.cameraShakeTime;
	}
	
	/// <summary>
	/// Follows the first Soldier-tagged object found once the delay ends.
	/// </summary>
	IEnumerator WaitToSetFirstCameraTarget(float seconds)
	{
		yield return new WaitForSeconds(seconds);
		
		GameObject cameraTarget = GameObject.FindGameObjectWithTag("Soldier");
		SetTarget(cameraTarget.transform); 
	}
	
	
	// Update is called once per frame
	void LateUpdate () {
        if (!target)
		{
			// With no target, the frame only counts down and searches; no camera movement happens.
			GetNewTargetCooldownCounter();
			if(getNewTargetCooldownCounter <= 0)
			{
				getNewTargetCooldownCounter = getNewTargetCooldown;
				GetNewTarget();	
			}
			return;
		}
		else if(!isTargetSearched && LevelStatics.isLevelGameOn)
		{
			// On the first game-on frame, an inspector-assigned target is replaced by the first
			// Soldier-tagged object, unless SetTarget ran earlier.
			GetNewTarget();	
		}
			
		// Aim point: centerDistance ahead along the target's facing, then centerOffsetVertical
		// toward world -z. A target at the origin facing +z, with 20 and 5, gives (0, 0, 15).
		Vector3 newTargetPosition = target.transform.position + target.transform.TransformDirection(Vector3.forward) * centerDistance + Vector3.back * centerOffsetVertical;

		
		//By finding current y coordinate of camera, we can tween it easily.
		
		wantedPoint = Vector3.Lerp(wantedPoint, newTargetPosition, moveDamping * Time.deltaTime);

		float wantedHeight = newTargetPosition.y + height;

		float currentHeight = myTransform.position.y;

		// Height is eased separately, starting from the camera's actual y, so it trails at its own
		// heightDamping rate.
		currentHeight = Mathf.Lerp (currentHeight, wantedHeight, heightDamping * Time.deltaTime);

		myTransform.position = wantedPoint;
        
		// Normally the camera sits distance units back along world -z. In helicopter missions it
		// swings around to sit behind the target's yaw, turning with a factor of 3 per second.
		if(isHelicopterMission == false)
			myTransform.position -= Vector3.forward * distance;
		else
		{   
			float wantedRotationAngle = target.eulerAngles.y;
			float currentRotationAngle = transform.eulerAngles.y;
			currentRotationAngle = Mathf.LerpAngle (currentRotationAngle, wantedRotationAngle, 3.0f * Time.deltaTime);
				
			Quaternion currentRotation = Quaternion.Euler (0, currentRotationAngle, 0);
			myTransform.position -= currentRotation * Vector3.forward * distance;
		}
		
		// The pan is added after height smoothing, so panning shifts the camera without disturbing
		// the eased values.
		myTransform.position = new Vector3(myTransform.position.x, currentHeight, myTransform.position.z) + cameraPan;
				
		// While a shake is running, LookAt is skipped so it does not overwrite the iTween
		// rotation.
		if(Time.time >= (lastShakeTime + GameSettings.cameraShakeTime))
		{
			myTransform.LookAt(wantedPoint + cameraPan);
			// Once play is on and the camera looks at its soldier, the level's edges bound it from
			// now on, and its fog shows.
			if(!isCameraBoundsSet && LevelStatics.isLevelGameOn)
			{
				SetCameraBounds();
				EnableFog();
			}
		}
			
		Vector3 tempPosition;
		
		// Only x and z are clamped; y is left to the height easing.
		if(myTransform.position.x < cameraMinX)
		{
			tempPosition = myTransform.position; tempPosition.x = cameraMinX; myTransform.position = tempPosition;
		}
		else if(myTransform.position.x > cameraMaxX)
		{
			tempPosition = myTransform.position; tempPosition.x = cameraMaxX; myTransform.position = tempPosition;
		}
		

		
		if(myTransform.position.z < cameraMinZ)
		{
			tempPosition = myTransform.position; tempPosition.z = cameraMinZ; myTransform.position = tempPosition;
		}
		else if(myTransform.position.z > cameraMaxZ)
		{
			tempPosition = myTransform.position; tempPosition.z = cameraMaxZ; myTransform.position = tempPosition;
		}
	}
	
	public void SetTarget(Transform clickedTarget)
	{
		isTargetSearched = true;
		target = clickedTarget;
	}
	
	public void GetNewTarget()
	{
		GameObject[] cameraTargets = GameObject.FindGameObjectsWithTag("Soldier");
		if(cameraTargets != null && cameraTargets.Length > 0)
		{
			isTargetSearched = true;
			target = cameraTargets[0].transform;
		}
	}
	
	void GetNewTargetCooldownCounter()
	{
		getNewTargetCooldownCounter -= Time.deltaTime;
	}
	
	public void SetCameraPanning(Vector3 panning)
	{
		cameraPan = panning;
	}
	
	public Vector3 GetCameraPanning()
	{
		return cameraPan;
	}
	
	/// <summary>
	/// A step is applied only if the resulting pan stays inside ±30 on x and ±20 on z, exclusive. A
	/// step that would cross is dropped whole: 25 plus 10 gives 35, which is rejected rather than
	/// capped at 30.
	/// </summary>
	public void TranslateCameraPanning(Vector3 panning)
	{
		if(cameraPan.x + panning.x < 30f && cameraPan.x + panning.x > -30f
			&& cameraPan.z + panning.z < 20f && cameraPan.z + panning.z > -20f)
		cameraPan += panning;
	}
	
	bool CheckCameraPanningBounds()
	{
		if(!target)
		{
			GetNewTargetCooldownCounter();
			if(getNewTargetCooldownCounter <= 0)
			{
				getNewTargetCooldownCounter = getNewTargetCooldown;
				GetNewTarget();	
			}
			return false;
		}

		Vector3 newTargetPosition = target.transform.position + target.transform.TransformDirection(Vector3.forward) * centerDistance;
		Vector3 tempCameraPos = wantedPoint;
		Transform tempTransform = myTransform;
		
		tempCameraPos = Vector3.Lerp(tempCameraPos, newTargetPosition, moveDamping * Time.deltaTime);
		
		float wantedHeight = newTargetPosition.y + height;
		
		float currentHeight = myTransform.position.y;
		
		currentHeight = Mathf.Lerp (currentHeight, wantedHeight, heightDamping * Time.deltaTime);
		
		tempTransform.position = wantedPoint;
		
		tempTransform.position -= Vector3.forward * distance;
		
		tempTransform.position = new Vector3(tempTransform.position.x, currentHeight, tempTransform.position.z) + cameraPan;
		
		tempTransform.LookAt(wantedPoint + cameraPan);

		// Reports a breach only when a bound is exceeded by more than 0.1.
		if(tempTransform.position.x < (cameraMinX - 0.1f))
			return true;
		else if(tempTransform.position.x > (cameraMaxX + 0.1f))
			return true;
		else if(tempTransform.position.z < (cameraMinZ - 0.1f))
			return true;
		else if(tempTransform.position.z > (cameraMaxZ + 0.1f))
			return true;
		else
		{
			return false;
		}	
	}
	
	public void Shake()
	{
		// With no target, nothing happens. The recorded time pauses LookAt in LateUpdate for
		// cameraShakeTime.
		if(target != null)
		{	
			Transform shakeTarget = myTransform != null ? myTransform : transform;
			iTween.ShakeRotation(shakeTarget.gameObject, new Vector3(GameSettings.cameraShakeX,
															GameSettings.cameraShakeY,
															GameSettings.cameraShakeZ), GameSettings.cameraShakeTime);
			lastShakeTime = Time.time;
		}
	}
	
	public void EnableFog()
	{
		// Does nothing when Start made no fog.
		if(fog != null && fog.transform.renderer != null)
		{
			fog.transform.renderer.enabled = true;
		}
	}
	
	public void DisableFog()
	{
		if(fog != null && fog.transform.renderer != null)
		{
			fog.transform.renderer.enabled = false;
		}
	}
	
	IEnumerator WaitToSetCameraTarget(Transform tempTarget)
	{
		
		// Waits out a shake, then follows the given target, or else the first soldier whose
		// CharacterSoldier is not dead. If every soldier is dead, the target is unchanged.
		yield return new WaitForSeconds(GameSettings.cameraShakeTime);
		
		if(tempTarget != null)
		{
			SetTarget(tempTarget);
		}
		else
		{
			GameObject[] soldiers = GameObject.FindGameObjectsWithTag("Soldier");
			for(int i = 0; i < soldiers.Length; i++)
			{
				CharacterSoldier chSol = soldiers[i].GetComponent<CharacterSoldier>();
				if(!chSol.isDead)
				{
					SetTarget(soldiers[i].transform);
					break;
				}
			}
		}
	}
	
	public void SetCameraBounds()
	{
		// Runs once, from LateUpdate, after the camera has looked at its target. The test collider
		// is created at the target and destroyed before the method returns. The rays hit only the
		// SoldierBullets layer, within clickHitAccuracy.
		if(!isCameraBoundsSet)
		{		
			GameObject[] terrain = GameObject.FindGameObjectsWithTag("Terrain");
			isCameraBoundsSet = true;
			
			myLevelBoundsTestCollider = Instantiate(levelBoundsTestCollider, target.position, levelBoundsTestCollider.transform.rotation) as GameObject;
			
			Vector3 topLeftPoint = Vector3.zero;
			Vector3 topRightPoint = Vector3.zero;
			Vector3 bottomCenterPoint = Vector3.zero;
			Vector3 centerPointCameraLook = Vector3.zero;
			Vector3 topPoint = Vector3.zero;
			
			int collMask = 1 << (LayerMask.NameToLayer("SoldierBullets"));
			
			// Rays go through the top-left, top-right, center, bottom-center and top-center of the
			// screen. A miss leaves its point at zero, and any distance that uses it stays 0.
			Ray ray = camera.ScreenPointToRay(new Vector2(Screen.width * 0, Screen.height * 1));
			
			RaycastHit hit = new RaycastHit();
			
			bool hitSuccess;
			hitSuccess = Physics.Raycast(ray, out hit, GameSettings.clickHitAccuracy, collMask);
			
			if (hitSuccess) 
			{
				topLeftPoint = hit.point;
			}
			
			ray = camera.ScreenPointToRay(new Vector2(Screen.width * 1, Screen.height * 1));
			
			hit = new RaycastHit();
			hitSuccess = Physics.Raycast(ray, out hit, GameSettings.clickHitAccuracy, collMask);
			
			if (hitSuccess) 
			{
				topRightPoint = hit.point;
			}
			
			ray = camera.ScreenPointToRay(new Vector2(Screen.width * 0.5f, Screen.height * 0.5f));
			
			hit = new RaycastHit();
			hitSuccess = Physics.Raycast(ray, out hit, GameSettings.clickHitAccuracy, collMask);
			
			if (hitSuccess) 
			{
				centerPointCameraLook = hit.point;
			}
			
			ray = camera.ScreenPointToRay(new Vector2(Screen.width *0.5f, Screen.height * 0f));
			
			hit = new RaycastHit();
			hitSuccess = Physics.Raycast(ray, out hit, GameSettings.clickHitAccuracy, collMask);
			
			if (hitSuccess) 
			{
				bottomCenterPoint = hit.point;
			}
			
			ray = camera.ScreenPointToRay(new Vector2(Screen.width * 0.5f, Screen.height * 1f));
			
			hit = new RaycastHit();
			hitSuccess = Physics.Raycast(ray, out hit, GameSettings.clickHitAccuracy, collMask);
			
			if (hitSuccess) 
			{
				topPoint = hit.point;
			}
			
			// The z gap between the camera and the ground point at the screen center.
			float centerDistanceCalc = centerPointCameraLook.z - myTransform.position.z;
			
			
			float cornerDist = 0;
			
			if(topLeftPoint != Vector3.zero && topRightPoint != Vector3.zero)
				cornerDist = Vector3.Distance(topLeftPoint, topRightPoint) * 0.5f;
			
			float distCenterToCenterBottom = 0;
			float distCenterToTopCenter = 0;
			
			if(centerPointCameraLook != Vector3.zero && bottomCenterPoint != Vector3.zero)
				distCenterToCenterBottom = Vector3.Distance(centerPointCameraLook, bottomCenterPoint);
			
			if(centerPointCameraLook != Vector3.zero && topPoint != Vector3.zero)
				distCenterToTopCenter = Vector3.Distance(centerPointCameraLook, topPoint);
			
			// Kept if no Terrain-tagged object has "Level" in its name; when several do, the last
			// one wins.
			float terrainMinX = 300;
			float terrainMaxX = 300;
			float terrainMinZ = 300;
			float terrainMaxZ = 300;
			
			for(int i = 0; i < terrain.Length; ++i)
			{
				if(terrain[i].name.Contains ("Level"))
				{
					terrainMinX = terrain[i].transform.position.x - (terrain[i].collider.bounds.size.x * 0.5f);
					terrainMaxX = terrain[i].transform.position.x + (terrain[i].collider.bounds.size.x * 0.5f);
					terrainMaxZ = terrain[i].transform.position.z + (terrain[i].collider.bounds.size.z * 0.5f);
					terrainMinZ = terrain[i].transform.position.z - (terrain[i].collider.bounds.size.z * 0.5f);
				}
			}
			

			
			// Example: terrain centered on x 0 and 200 wide gives -100 and 100. With cornerDist 30
			// and offsets 1 and -1, cameraMinX is -69 and cameraMaxX is 69.
			cameraMaxX = terrainMaxX - cornerDist + boundsOffsetMaxX;
			
			cameraMinX = terrainMinX + cornerDist + boundsOffsetMinX;
			
			// The camera sits behind the point it looks at, so both z bounds subtract
			// centerDistanceCalc. With terrainMaxZ 100, top distance 25, gap 40 and offset -1,
			// cameraMaxZ is 34.
			cameraMaxZ = terrainMaxZ - distCenterToTopCenter - centerDistanceCalc + boundsOffsetMaxZ;
			
			cameraMinZ = terrainMinZ + distCenterToCenterBottom - centerDistanceCalc + boundsOffsetMinZ;
			
			Destroy(myLevelBoundsTestCollider);
		}
	}
}
