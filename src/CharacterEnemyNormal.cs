using UnityEngine;

/// <summary>
/// The ordinary rifleman enemy. While observing he looks for a target every observingCooldown
/// seconds (CharacterEnemy.Observe: close by, or in his view cone within observeDistance); one he
/// finds is fired at (CharacterBase turns him to it) while it is within maxShootingDistance and he
/// is on screen, and his allies are called. A long-short observer (a landed enemy paratrooper)
/// walks to a target beyond his shooting distance. With dynamic evade on he dodges aside when shot
/// at instead of turning to fire back.
/// </summary>
public class CharacterEnemyNormal : CharacterEnemy
{
	public bool isDynamicEvadeOn = false;
	public float evadeDistance = 5.0f;

	public bool IsDynamicEvadeOn()
	{
		return isDynamicEvadeOn;
	}

	protected override void Update()
	{
		if(!isDead && !isWounded && LevelStatics.isLevelGameOn)
		{
			if(isObserving)
			{
				ObservingCooldownCounter();
				if(observingCooldownCounter <= 0)
				{
					observingCooldownCounter = observingCooldown;
					ObserveAndShoot();
				}
			}
			if(isMoving && isActuallyMoving())
			{
				animation.CrossFade("move");
			}
		}
		base.Update();
	}

	private void ObserveAndShoot()
	{
		Transform target = Observe();
		if(target == null)
		{
			// Observe's scan has already stopped the shooting.
			seesEnemy = false;
			return;
		}
		if(levelMusic != null)
		{
			levelMusic.TriggerAction();
		}
		if(target != shootingTarget)
		{
			// A new target gets a random delay so that enemies do not fire in step.
			SetShootingCooldownCounter(Random.value);
		}
		SetShootingTarget(target);
		soldierShooter = target;
		seesEnemy = true;
		if(CheckShootingDistance((target.position - myTransform.position).sqrMagnitude))
		{
			if(isLongShortObserve && isMoving)
			{
				navAgent.ResetPath();
				isMoving = false;
			}
			isShooting = IsOnScreen();
		}
		else if(isLongShortObserve)
		{
			SetMovementTarget(target.position);
			if(!navAgent.isActiveAndEnabled)
			{
				navAgent.enabled = true;
			}
			navAgent.SetDestination(GetMovementTarget());
			isMoving = true;
		}
		YellHelp();
	}

	/// <summary>
	/// Enemies shoot only while they are seen on screen (Functions.CheckCanEnemyShoot).
	/// </summary>
	private bool IsOnScreen()
	{
		if(LevelStatics.myMainCamera == null)
		{
			return false;
		}
		if(checkCanShootRenderer == null)
		{
			return true;
		}
		return checkCanShootRenderer.isVisible && Functions.CheckCanEnemyShoot(
			LevelStatics.myMainCamera.WorldToViewportPoint(checkCanShootRenderer.transform.position), GameSettings.EnemyCancelShootingType.Character);
	}

	/// <summary>
	/// With dynamic evade on, a hit from a soldier sends him evadeDistance aside, across the line of
	/// fire (CharacterEnemy then does not turn him to fire back).
	/// </summary>
	public override void HitCharacter(float hitForce, Transform enemyTarget, bool showHit, Vector3 hitOrExplosionPosition,
		float hitPhysicalForceForward, float hitPhysicalForceUp, bool isBullet, CountAreaDamage.DamageType damageType)
	{
		base.HitCharacter(hitForce, enemyTarget, showHit, hitOrExplosionPosition, hitPhysicalForceForward, hitPhysicalForceUp, isBullet, damageType);
		if(isDynamicEvadeOn && !isDead && !isMoving && enemyTarget != null && enemyTarget.GetComponent<CharacterSoldier>() != null)
		{
			Vector3 lineOfFire = myTransform.position - enemyTarget.position;
			lineOfFire.y = 0f;
			Vector3 aside = Vector3.Cross(Vector3.up, lineOfFire).normalized * (Random.value < 0.5f ? -evadeDistance : evadeDistance);
			SetMovementTarget(myTransform.position + aside);
			if(!navAgent.isActiveAndEnabled)
			{
				navAgent.enabled = true;
			}
			navAgent.SetDestination(GetMovementTarget());
			isShooting = false;
			isMoving = true;
		}
	}
}
