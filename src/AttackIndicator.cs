/*
 * Draws a marker on the ground under a character. Start clones the indicator plane under a
 * separate parent object, and Update moves that parent onto the ground, a water surface or the
 * character each frame while animating the plane. Show starts an intro in which the plane spins
 * fast and shrinks from double size to full size. After that it spins slowly and pulses between
 * 80% and 100% of full size. Hide, or three seconds without Show or RestartShowTime, starts an
 * outro that grows the plane back to double size while fading alpha to zero, then turns the
 * renderer off. The marker is destroyed when its character dies without being wounded or when the
 * level ends.
 */
using UnityEngine;

[AddComponentMenu("Troopers/Misc/AttackIndicator")]
public class AttackIndicator : MonoBehaviour 
{
    public Transform attackIndicatorPlane;//spriteMesh plane
	public float sizeFactor = 1.0f;//对怪物的大小影响系数
	
	private Transform myTransform = null;
	/// <summary>
	/// Equals maxLocalScale × maxSizeFactorWhenRotateStart. The intro starts at this size and the
	/// outro ends at it.
	/// </summary>
	private float maxLocalScaleWhenRotateStart = 0.0f;
	private float maxLocalScale = 0.0f;
	private float minLocalScale = 0.0f;
	private float yIncrease = 0.2f;
	/// <summary>
	/// This advances at Time.deltaTime × animationSpeed, so each intro or outro lasts rotateTime /
	/// animationSpeed, that is 0.175 / 0.8 ≈ 0.22 seconds.
	/// </summary>
	private float rotateTimeCounter = 0.0f;
	private Vector3 newLocalScale;
	private Quaternion newLocalRotation;
	private Color myColor;
	private RaycastHit rayHit;
	
	private GameObject parentObject;
	
	/// <summary>
	/// isRotating with rotateFlag set is the intro, isRotating without rotateFlag is the outro, and
	/// isRotating false is the pulsing beat phase.
	/// </summary>
	private bool isRotating = true;
	private bool rotateFlag = true;
	private bool beatFlag = true;
	
	private CharacterBase characterBase = null;//攻击对象的角色
	
	private LevelEndCheck levelEndCheck = null;
	
	/// <summary>
	/// Set when the renderer is forced off while the level is not running, so the next Show
	/// restarts the intro flags.
	/// </summary>
	private bool hideFlag = false;
	private float showTime = 0.0f;
	
	private float maxSizeFactorWhenRotateStart = 2.0f;
	private float minSizeFactor = 0.8f;
	private float rotateTime = 0.175f;
	private float rotateSpeed = 400.0f;
	private float rotateSpeedInBeat = 100.0f;
	private float beatSpeed = 0.5f;
	private float animationSpeed = 0.8f;
	private float maxAlpha = 1.0f;
	private float maxShowTime = 3.0f;
	
	void Awake()
	{
		myTransform = transform;
	}
	
	// Use this for initialization
	void Start () 
	{
		if(attackIndicatorPlane != null)
		{
			// The plane is instantiated unparented and later attached to its own parent object,
			// not to the character. Its position is therefore driven only by the code below, and
			// the parent carries the ground tilt while the plane spins in local space.
			attackIndicatorPlane = (Transform)Instantiate(attackIndicatorPlane, myTransform.position, myTransform.rotation);
			attackIndicatorPlane.renderer.enabled = false;
			
			newLocalScale = attackIndicatorPlane.localScale;
			newLocalScale.x *= sizeFactor;
			// Z is multiplied by the scaled X. With a prefab scale of (1,1,1) and a sizeFactor of
			// 1.5, this gives x = z = 1.5, so max = 1.5, min = 1.2 and the intro start size = 3.0.
			newLocalScale.z *= newLocalScale.x;
			attackIndicatorPlane.localScale = newLocalScale;
			maxLocalScale = attackIndicatorPlane.localScale.x;
			minLocalScale = maxLocalScale * minSizeFactor;
			maxLocalScaleWhenRotateStart = maxLocalScale * maxSizeFactorWhenRotateStart;
			
			parentObject = new GameObject("AttackIndicatorParent");
        	parentObject.transform.position = myTransform.position;
			
			attackIndicatorPlane.parent = parentObject.transform;    
			
			characterBase = myTransform.GetComponent<CharacterBase>();
			
			GameObject levelEnd = GameObject.FindGameObjectWithTag("LevelEnd");
			if(levelEnd != null) levelEndCheck = levelEnd.transform.GetComponent<LevelEndCheck>();
		}
	}
	
	void Update () 
	{
		if(attackIndicatorPlane != null)
		{
			if(LevelStatics.isLevelGameOn)
			{
				// The material instance from renderer.material is destroyed separately. Destroying
				// the parent also removes the plane, which is its child.
				if((characterBase != null && characterBase.isDead && !characterBase.isWounded) || (levelEndCheck != null && levelEndCheck.IsLevelEnded()))
				{
					Destroy(attackIndicatorPlane.renderer.material);
					Destroy(parentObject);
					return;
				}
				
				if(attackIndicatorPlane.renderer.enabled)
				{
					//先设定位置与转向
					parentObject.transform.position = myTransform.position;
					
					bool isInWater = false;
					// The first ray has no layer mask, so the marker sits on the water only if the
					// first thing hit below is tagged Water. Otherwise the ground ray below runs.
					if(characterBase != null && characterBase.isWaterWalking)
					{
						// Rays start 3 units above the character and reach 50 units down.
						Vector3 newPos = myTransform.position + new Vector3(0, 3, 0);
						if (Physics.Raycast(newPos, Vector3.down, out rayHit, 50) && rayHit.transform.tag == "Water")
						{
							isInWater = true;
							parentObject.transform.position = rayHit.point + new Vector3(0, yIncrease, 0);
							parentObject.transform.rotation = Quaternion.FromToRotation(Vector3.up, rayHit.normal);
						}
					}
					
					if(!isInWater)
					{
						int groundLayerMask = 1 << LayerMask.NameToLayer("Ground");
						Vector3 newPos = myTransform.position + new Vector3(0, 3, 0);
						if(Physics.Raycast(newPos, Vector3.down, out rayHit, 50, groundLayerMask))
						{
							// A character more than 0.5 above the ground keeps the marker at its
							// own height and rotation instead of on the ground. For example, a
							// character at y = 3 over ground at y = 1 gets the marker at y = 3.2.
							// Layer 25 always snaps to the ground.
							if((myTransform.position.y - rayHit.point.y) > 0.5f && myTransform.gameObject.layer != 25)
							{
								parentObject.transform.position = myTransform.position + new Vector3(0, yIncrease, 0);
								parentObject.transform.rotation = myTransform.rotation;
							}
							else
							{
								parentObject.transform.position = rayHit.point + new Vector3(0, yIncrease, 0);
								parentObject.transform.rotation = Quaternion.FromToRotation(Vector3.up, rayHit.normal);
							}							
						}						
					}
					
					// showTime is reset here, so if Hide is ignored during the intro, the next
					// automatic hide comes three seconds later.
					if(Time.time - showTime > maxShowTime) 
					{
						showTime = Time.time;
						Hide();	
					}						
						
					if(isRotating)
					{
						if(rotateFlag)
						{
							rotateTimeCounter += Time.deltaTime * animationSpeed;
							
							newLocalScale = attackIndicatorPlane.localScale;
							
							if(rotateTimeCounter >= rotateTime)
							{
								isRotating = false;
								rotateFlag = false;
								rotateTimeCounter = 0.0f;
								
								newLocalScale.x = maxLocalScale;
								newLocalScale.z = newLocalScale.x;
								attackIndicatorPlane.localScale = newLocalScale;
							}
							else
							{
								attackIndicatorPlane.Rotate(Vector3.up * Time.deltaTime * rotateSpeed, Space.Self);
								// Over the intro the scale goes from double size to full size, for
								// example from 3.0 down to 1.5.
								newLocalScale.x = Mathf.Lerp(maxLocalScaleWhenRotateStart, maxLocalScale, rotateTimeCounter / rotateTime);
								newLocalScale.z = newLocalScale.x;
								attackIndicatorPlane.localScale = newLocalScale;
							}
						}
						else
						{
							rotateTimeCounter += Time.deltaTime * animationSpeed;
							newLocalScale = attackIndicatorPlane.localScale;
							myColor = attackIndicatorPlane.renderer.material.color;
							
							if(rotateTimeCounter >= rotateTime)
							{
								// After the outro, the flags are left in the intro state and the
								// scale and alpha are restored, so the next Show plays the intro
								// again.
								rotateFlag = true;
								attackIndicatorPlane.renderer.enabled = false;
								rotateTimeCounter = 0.0f;
								
								newLocalScale.x = maxLocalScaleWhenRotateStart;
								newLocalScale.z = newLocalScale.x;
								attackIndicatorPlane.localScale = newLocalScale;
								
								myColor.a = maxAlpha;
								attackIndicatorPlane.renderer.material.color = myColor;
							}
							else
							{
								newLocalScale.x = Mathf.Lerp(maxLocalScale, maxLocalScaleWhenRotateStart, rotateTimeCounter / rotateTime);
								newLocalScale.z = newLocalScale.x;
								attackIndicatorPlane.localScale = newLocalScale;
								
								myColor.a = Mathf.Lerp(maxAlpha, 0.0f, rotateTimeCounter / rotateTime);
								attackIndicatorPlane.renderer.material.color = myColor;
							}
						}				
					}
					else
					{
						// The beat phase moves the scale linearly at beatSpeed units per second,
						// so the time for one pulse depends on the size. From 1.5 to 1.2 takes 0.6
						// seconds each way.
						attackIndicatorPlane.Rotate(Vector3.up * Time.deltaTime * rotateSpeedInBeat, Space.Self);
						if(beatFlag)
						{
							newLocalScale = attackIndicatorPlane.localScale;
							if(newLocalScale.x <= minLocalScale)
							{
								newLocalScale.x = minLocalScale;
								newLocalScale.z = newLocalScale.x;
								attackIndicatorPlane.localScale = newLocalScale;
								beatFlag = false;
							}
							else
							{
								newLocalScale.x -= Time.deltaTime * beatSpeed;
								newLocalScale.z -= Time.deltaTime * beatSpeed;
								attackIndicatorPlane.localScale = newLocalScale;
							}
						}
						else
						{
							newLocalScale = attackIndicatorPlane.localScale;
							if(newLocalScale.x >= maxLocalScale)
							{
								newLocalScale.x = maxLocalScale;
								newLocalScale.z = newLocalScale.x;
								attackIndicatorPlane.localScale = newLocalScale;
								beatFlag = true;
							}
							else
							{
								newLocalScale.x += Time.deltaTime * beatSpeed;
								newLocalScale.z += Time.deltaTime * beatSpeed;
								attackIndicatorPlane.localScale = newLocalScale;
							}
						}
					}
				}
			}
			else
			{
				// Outside active play, the marker is hidden immediately without the outro.
				attackIndicatorPlane.renderer.enabled = false;
				hideFlag = true;
			}	
		}
	}
	
	public void Show()
	{
		if(attackIndicatorPlane != null)
		{
			//先设定位置与转向
			parentObject.transform.position = myTransform.position;
			int groundLayerMask = 1 << LayerMask.NameToLayer("Ground");
			Vector3 newPos = myTransform.position + new Vector3(0, 3, 0);
			// Show always places the marker on the ground, ignoring the water and height rules
			// that Update applies.
			if(Physics.Raycast(newPos, Vector3.down, out rayHit, 50, groundLayerMask))
			{
				parentObject.transform.position = rayHit.point + new Vector3(0, yIncrease, 0);
				parentObject.transform.rotation = Quaternion.FromToRotation(Vector3.up, rayHit.normal);
			}
			
			myColor = attackIndicatorPlane.renderer.material.color;
			myColor.a = maxAlpha;
			attackIndicatorPlane.renderer.material.color = myColor;
			
			newLocalScale.x = maxLocalScaleWhenRotateStart;
			newLocalScale.z = newLocalScale.x;
			attackIndicatorPlane.localScale = newLocalScale;
			
			// The flags are reset only when the marker is visible or was force-hidden. After a
			// completed outro, they already hold the intro state.
			if(attackIndicatorPlane.renderer.enabled || hideFlag)
			{
				hideFlag = false;
				isRotating = true;
				rotateFlag = true;
				beatFlag = true;
				rotateTimeCounter = 0.0f;
			}
			
			attackIndicatorPlane.renderer.enabled = true;
			showTime = Time.time;		
		}
	}
	
	public void Hide()
	{
		if(attackIndicatorPlane != null)
		{
			// Hide takes effect only during the beat phase. Calls made during the intro or outro
			// are ignored.
			if(attackIndicatorPlane.renderer.enabled)
			{
				if(!isRotating && !rotateFlag)
				{
					isRotating = true;
					rotateFlag = false;
					rotateTimeCounter = 0.0f;
				}
			}
		}
	}
	
	void OnDestroy()
	{
		if(attackIndicatorPlane != null)
		{
			if(attackIndicatorPlane.renderer != null)
			{
				if(attackIndicatorPlane.renderer.material != null)
				{
					// This frees the material instance that renderer.material created for this
					// plane.
					Destroy(attackIndicatorPlane.renderer.material);	
				}
			}
	
			if(parentObject != null) Destroy(parentObject);
		}
	}
	
	/// <summary>
	/// Lets a caller keep the marker visible past maxShowTime without replaying the intro.
	/// </summary>
	public void RestartShowTime()
	{
		showTime = Time.time;
	}
}
