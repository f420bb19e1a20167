/*
 * Civilian that, while isFollowing is set, trails either a living friendly Soldier or another
 * following civilian. Distance is checked once per cooldown second, and the navmesh destination is
 * set when the target is farther than 10 units for a soldier or 6 for a civilian. Within range it
 * stops and turns to face the target. StartFollowSoldiers picks the target,
 * EndFollowingAndGoToEndPoint stops following and calls TriggerCharacter, and the base Update runs
 * after the follow logic every frame.
 */
using UnityEngine;

[AddComponentMenu("Troopers/Civilian/CharacterCivilianSoldier")]
public class CharacterCivilianSoldier : CharacterCivilian
{
	public bool isFollowing;
	public bool isFollowOtherCivilian = false;
	public GameObject targetToFollow;
	private CharacterBase targetToFollowCharacterBase;
	private float cooldownToCheckSoldierDistance = 1.0f;
	/// <summary>
	/// Counts down by frame time; the distance check runs when it reaches zero or below.
	/// </summary>
	private float cooldownToCheckSoldierDistanceCounter;
	private float minDistanceToSoldier = 10.0f;
	private float minDistanceToOtherCivilianSoldier = 6.0f;
	public bool isTriggeredToGoEndPoint = false;
	
	protected override void Start()
	{
		// A target set in the inspector is treated as a civilian to follow, not a soldier.
		if (targetToFollow != null) {
			SetNewCivilianToFollow(targetToFollow);
		}
		base.Start ();
	}
	
	protected override void Update()
	{
		if (!isDead && isFollowing) {
			
			// check if have no soldier to follow then we search for a new soldier to follow
			if (targetToFollow == null) {
				// Runs every frame while no living soldier is found, because targetToFollow stays
				// null.
				FindNewSoldierToFollow();
			}
			
			// Start Following Friendly Soldier with the correct distance
			if (cooldownToCheckSoldierDistanceCounter <= 0.0f) {
				cooldownToCheckSoldierDistanceCounter = cooldownToCheckSoldierDistance;
				
				// case if follow other civilian
				if (isFollowOtherCivilian) {
					// Squared distances avoid a square root: 6² is 36, so a target 7 units away
					// (49) is followed and one 5 units away (25) is not.
					if (targetToFollow != null && (targetToFollow.transform.position - myTransform.position).sqrMagnitude > (minDistanceToOtherCivilianSoldier * minDistanceToOtherCivilianSoldier)) {
						// The destination is reissued only if the target is moving or has moved
						// away from the last movement target.
						if (targetToFollowCharacterBase.isMoving || targetToFollow.transform.position != GetMovementTarget()) {
							SetMovementTarget(targetToFollow.transform.position);
							navAgent.SetDestination(GetMovementTarget());
							isMoving = true;
						}
					} else {
						isMoving = false;
					}
				} else { // original case if follow friendly soldier
					if (targetToFollow != null && (targetToFollow.transform.position - myTransform.position).sqrMagnitude > (minDistanceToSoldier * minDistanceToSoldier)) {
						if (targetToFollowCharacterBase.isMoving || targetToFollow.transform.position != GetMovementTarget()) {
							SetMovementTarget(targetToFollow.transform.position);
							navAgent.SetDestination(GetMovementTarget());
							isMoving = true;
						}
					} else {
						isMoving = false;
					}
				}
				
			} else {
				cooldownToCheckSoldierDistanceCounter -= Time.deltaTime;
			}
			
			// rotate to target when the character is not moving
			if (!isMoving && targetToFollow != null && updateLookAtSkipCounter % GameSettings.updateLookAtSkipCount == 0) {
				Vector3 lookAtPoint = targetToFollow.transform.position;
				lookAtPoint.y = myTransform.position.y;
				myTransform.LookAt(lookAtPoint);
			}
		}
		
		base.Update();
	}
	
	public void StartFollowSoldiers()
	{
		isFollowing = true;
		if (isFollowOtherCivilian == false) {
			FindNewSoldierToFollow();
		} else if (targetToFollow == null || (targetToFollow.GetComponent<CharacterBase>() != null && targetToFollow.GetComponent<CharacterBase>().isDead)) {
			GameObject[] civilianSoldiers = GameObject.FindGameObjectsWithTag("CivilianSoldier");
			
			if (civilianSoldiers.Length > 0) {
				bool soldierFounded = false;
				for (int i = 0; i < civilianSoldiers.Length; i++) {
					// Skips itself, since its own object also carries the CivilianSoldier tag.
					if (civilianSoldiers[i] != null && civilianSoldiers[i] != gameObject) {
						CharacterCivilianSoldier civilianSoldier = civilianSoldiers[i].GetComponent<CharacterCivilianSoldier>();
						
						if (civilianSoldier != null && civilianSoldier.isFollowing == true) {
							soldierFounded = true;
							SetNewCivilianToFollow(civilianSoldiers[i]);
							break;
						}
					}
				}
				
				if (!soldierFounded) {
					FindNewSoldierToFollow();
				}
			}
			else {
				FindNewSoldierToFollow();
			}
		}
	}
	
	public void EndFollowingAndGoToEndPoint()
	{
		isFollowing = false;
		TriggerCharacter();
	}
	
	public void FindNewSoldierToFollow()
	{
		GameObject[] friendlySoldiers = GameObject.FindGameObjectsWithTag("Soldier");
		for (int i = 0; i < friendlySoldiers.Length; i++) {
			// Picks the first soldier with hit points above zero; if none has any, the current
			// target and mode stay unchanged.
			if (friendlySoldiers[i].transform.GetComponent<Health>().hitPoints > 0.0f) {
				targetToFollow = friendlySoldiers[i];
				targetToFollowCharacterBase = targetToFollow.transform.GetComponent<CharacterBase>();
				isFollowOtherCivilian = false;
				break;
			}
		}
	}
	
	public void SetNewCivilianToFollow(GameObject target)
	{
		targetToFollow = target;
		targetToFollowCharacterBase = target.transform.GetComponent<CharacterBase>();
		isFollowOtherCivilian = true;
	}
	
	/// <summary>
	/// Moves straight to a given point, outside the follow logic.
	/// </summary>
	public void StartMoving(Vector3 target)
	{
		isMoving = true;
		SetMovementTarget(target);
		navAgent.SetDestination(GetMovementTarget()); 
	}
}
