using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A civilian (a prisoner, a journalist). He watches the squad's soldiers (those of the level, and
/// paratroopers added as they land): when a living one comes within observeRadius he is rescued.
/// Rescued or startled (a special weapon fired within observeRadius, see SoldierShoot) he is
/// triggered: isCivilianTriggerd is set, from then on enemies may take him as a target, and he
/// walks his checkpoints (the way out); a civilian who follows the squad
/// (CharacterCivilianSoldier) starts following instead.
/// </summary>
public class CharacterCivilian : CharacterBase
{
	public bool isCivilianTriggerd = false;
	public float observeRadius = 20.0f;

	protected List<GameObject> observeTargets = new List<GameObject>();

	protected override void Start()
	{
		base.Start();
		foreach(GameObject soldier in GameObject.FindGameObjectsWithTag("Soldier"))
		{
			AddObserveTarget(soldier);
		}
	}

	protected override void Update()
	{
		if(!isDead && !isCivilianTriggerd && LevelStatics.isLevelGameOn && IsSoldierNear())
		{
			Rescue();
		}
		if(!isDead && animation != null)
		{
			animation.CrossFade(isMoving ? (animation["move"] != null ? "move" : "walk") : idleAnimationName);
		}
		base.Update();
	}

	public void AddObserveTarget(GameObject target)
	{
		if(target != null && !observeTargets.Contains(target))
		{
			observeTargets.Add(target);
		}
	}

	private bool IsSoldierNear()
	{
		foreach(GameObject soldier in observeTargets)
		{
			if(soldier != null && CharacterBase.IsAlive(soldier.transform)
				&& (soldier.transform.position - myTransform.position).sqrMagnitude < observeRadius * observeRadius)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// A soldier has reached him: a civilian who follows the squad starts following, any other
	/// is triggered.
	/// </summary>
	private void Rescue()
	{
		CharacterCivilianSoldier follower = GetComponent<CharacterCivilianSoldier>();
		if(follower != null)
		{
			isCivilianTriggerd = true;
			follower.StartFollowSoldiers();
		}
		else
		{
			TriggerCharacter();
		}
	}

	/// <summary>
	/// Sets him going: he is triggered and walks to his next checkpoint, if he has one left.
	/// </summary>
	public override void TriggerCharacter()
	{
		isCivilianTriggerd = true;
		if(!isDead && checkPoints != null && currentCheckPointIndex < checkPoints.Length && navAgent != null)
		{
			ActivateNextCheckPoint();
			SetMovementTarget(checkPoints[currentCheckPointIndex].position);
			if(!navAgent.isActiveAndEnabled)
			{
				navAgent.enabled = true;
			}
			navAgent.SetDestination(GetMovementTarget());
			isMoving = true;
		}
		base.TriggerCharacter();
	}
}
