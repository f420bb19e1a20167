using UnityEngine;

/// <summary>
/// An enemy that has no gun and charges instead: once it has a target (one it sees, the soldier
/// who shot it, or the one an ally calls it to) it runs at it, re-planning its path every
/// suicidePathfindingCooldown seconds, with its SuicideTrigger armed; when the trigger touches a
/// soldier it blows itself up. The grenadier is a charging enemy too: it shares the target and
/// the charge, and runs them in its own Update, stopping to throw.
/// </summary>
public class CharacterEnemySuicide : CharacterEnemy
{
	public float suicidePathfindingCooldown = 1f;
	public bool isExploded;

	public Transform explosionPrefab;
	public float explosionDamage = 60f;
	public float explosionDamageRadius = 6f;
	public float explosionDamageReductionDistance = 3f;
	public float explosionPhysicalForceForward = 2000f;
	public float explosionPhysicalForceUp = 200f;

	protected Transform suicideTarget;
	protected bool suicideCharge;

	private float pathfindingCooldownCounter;

	protected override void Start()
	{
		base.Start();
		// It cannot fire back; CharacterEnemy sends it charging at whoever hits it instead.
		canShoot = false;
		SetSuicideTriggerEnabled(false);
	}

	protected override void Update()
	{
		// A grenadier runs the charge in its own Update, where it stops to throw.
		if(!isDead && !isWounded && LevelStatics.isLevelGameOn && !(this is CharacterEnemyGrenadier))
		{
			if(suicideCharge)
			{
				Charge();
			}
			else if(isObserving)
			{
				ObservingCooldownCounter();
				if(observingCooldownCounter <= 0)
				{
					observingCooldownCounter = observingCooldown;
					Transform target = Observe();
					if(target != null)
					{
						SetSuicideTargetAndCharge(target);
					}
				}
			}
			if(isMoving && isActuallyMoving())
			{
				animation.CrossFade("run");
			}
		}
		base.Update();
	}

	/// <summary>
	/// Sets the target and starts the charge: the SuicideTrigger is armed and the path is planned
	/// on the next Update.
	/// </summary>
	public void SetSuicideTargetAndCharge(Transform target)
	{
		suicideTarget = target;
		suicideCharge = true;
		pathfindingCooldownCounter = 0f;
		SetSuicideTriggerEnabled(true);
	}

	/// <summary>
	/// Runs at the target while it is a living, unwounded character, a living technical or the
	/// EnemiesTarget; otherwise the charge ends and the trigger is disarmed.
	/// </summary>
	private void Charge()
	{
		CharacterBase targetCharacter = suicideTarget != null ? suicideTarget.GetComponent<CharacterBase>() : null;
		SoldierTechnical targetTechnical = suicideTarget != null ? suicideTarget.GetComponent<SoldierTechnical>() : null;
		if(suicideTarget == null
			|| !((targetCharacter != null && !targetCharacter.isDead && !targetCharacter.isWounded)
			|| (targetTechnical != null && !targetTechnical.isDead)
			|| suicideTarget.GetComponent<EnemiesTarget>() != null))
		{
			suicideCharge = false;
			SetSuicideTriggerEnabled(false);
			return;
		}
		if(levelMusic != null)
		{
			levelMusic.TriggerAction();
		}
		pathfindingCooldownCounter -= Time.deltaTime;
		if(pathfindingCooldownCounter <= 0f)
		{
			pathfindingCooldownCounter = suicidePathfindingCooldown;
			SetMovementTarget(suicideTarget.position);
			if(!navAgent.isActiveAndEnabled)
			{
				navAgent.enabled = true;
			}
			navAgent.SetDestination(GetMovementTarget());
		}
		seesEnemy = true;
		isMoving = true;
	}

	private void SetSuicideTriggerEnabled(bool on)
	{
		Transform child = myTransform.Find("SuicideTrigger");
		SuicideTrigger trigger = child != null ? child.GetComponent<SuicideTrigger>() : null;
		if(trigger != null)
		{
			trigger.enabled = on;
		}
	}

	/// <summary>
	/// Blows itself up: everything within explosionDamageRadius but its own side is hit, the
	/// explosion is shown and nothing of it is left.
	/// </summary>
	public void SuicideExplosion()
	{
		if(isExploded || isDead)
		{
			return;
		}
		isExploded = true;
		suicideCharge = false;
		GameObject features = GameObject.FindGameObjectWithTag("Features");
		CountAreaDamage countAreaDamage = features != null ? features.GetComponent<CountAreaDamage>() : null;
		if(countAreaDamage != null)
		{
			countAreaDamage.AreaDamage(myTransform, null, explosionDamageRadius, explosionDamage, explosionDamageReductionDistance,
				explosionPhysicalForceForward, explosionPhysicalForceUp, false, CountAreaDamage.DamageType.Normal);
		}
		if(explosionPrefab != null)
		{
			Transform explosion = (Transform)Instantiate(explosionPrefab, myTransform.position, explosionPrefab.rotation);
			if(explosion.audio != null)
			{
				explosion.audio.volume *= GameSettings.audioEffectVolume;
				explosion.audio.Play();
			}
		}
		hitPoints = 0f;
		Die(myTransform);
		CharacterCematery.Kill(gameObject, 0f, true, commandPointsType);
	}
}
