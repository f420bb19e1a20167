using UnityEngine;

/// <summary>
/// A soldier of the player's squad: walks where SoldierMove sends it, fires at what SoldierShoot
/// picks, goes into cover and gets up again (which takes exitCoverTime seconds), throws grenades
/// and fires bazookas. A fallen soldier is marked dead in the squad's storage.
/// </summary>
public class CharacterSoldier : CharacterBase
{
	public bool canHitWounded = false;
	public bool goingToSoldier = false;
	public bool isSpecialist = false;

	/// <summary>
	/// Factor on the walking speed (the speed upgrade of specialists).
	/// </summary>
	public float speedMoveFactor = 1.0f;

	public HealthParticle healthParticle;

	public Transform grenadePrefab;
	public Transform bazookaPrefab;
	public float exitCoverTime = 1.0f;
	public float speedBoostFactor = 1.5f;

	private float speedBoostTimeCounter = 0.0f;
	private bool faceTargetOnArrival = false;

	protected override void Start()
	{
		base.Start();
		if(healthParticle == null)
		{
			healthParticle = GetComponentInChildren<HealthParticle>();
		}
	}

	protected override void Update()
	{
		if(speedBoostTimeCounter > 0.0f)
		{
			speedBoostTimeCounter -= Time.deltaTime;
		}
		base.Update();
		if(!isDead && !isShooting && !isMoving && !isCover && animation != null)
		{
			animation.CrossFade(idleAnimationName);
		}
	}

	protected override float GetMoveSpeed()
	{
		float speed = base.GetMoveSpeed() * speedMoveFactor;
		if(speedBoostTimeCounter > 0.0f)
		{
			speed *= speedBoostFactor;
		}
		return speed;
	}

	/// <summary>
	/// Walks to target. resetPath drops the path walked so far first; useCompleteFunction turns
	/// the soldier to face the point when he gets there.
	/// </summary>
	public void StartMoving(Vector3 target, bool resetPath, bool useCompleteFunction)
	{
		if(isDead || navAgent == null)
		{
			return;
		}
		if(resetPath)
		{
			navAgent.ResetPath();
		}
		if(!navAgent.enabled)
		{
			navAgent.enabled = true;
		}
		SetMovementTarget(target);
		navAgent.SetDestination(target);
		isCover = false;
		isMoving = true;
		faceTargetOnArrival = useCompleteFunction;
		if(animation != null)
		{
			animation.CrossFade("move");
		}
	}

	void LateUpdate()
	{
		if(faceTargetOnArrival && !isMoving && !isDead)
		{
			faceTargetOnArrival = false;
			Vector3 direction = GetMovementTarget() - myTransform.position;
			direction.y = 0.0f;
			if(direction.sqrMagnitude > 0.0001f)
			{
				myTransform.rotation = Quaternion.LookRotation(direction);
			}
		}
	}

	/// <summary>
	/// Gets up from cover and returns how long getting up takes; 0 when not in cover.
	/// </summary>
	public float ExitCover()
	{
		if(!isCover)
		{
			return 0.0f;
		}
		isCover = false;
		if(animation != null)
		{
			animation.CrossFade("cover_exit");
		}
		return exitCoverTime;
	}

	/// <summary>
	/// Turns the soldier (and so his barrel) toward a point.
	/// </summary>
	public void AimBarrel(Vector3 target)
	{
		if(!isDead)
		{
			TurnTo(target);
		}
	}

	/// <summary>
	/// One shot at the shooting target now, whatever the cooldown.
	/// </summary>
	public void ShootBullet()
	{
		if(!isDead)
		{
			FireBullet();
		}
	}

	public void ThrowGrenade(Vector3 from, Transform thrower, Vector3 target, float speedFactor)
	{
		if(animation != null)
		{
			animation.CrossFade("throw");
		}
		AreaDamage.Launch(grenadePrefab, from + Vector3.up * 1.5f, target, thrower, speedFactor);
	}

	public void FireBazooka(Transform from, Transform shooter, Vector3 target, float speedFactor)
	{
		if(animation != null)
		{
			animation.CrossFade("bazooka");
		}
		AreaDamage.Launch(bazookaPrefab, from.position + Vector3.up * 1.5f, target, shooter, speedFactor);
	}

	/// <summary>
	/// Walks speedBoostFactor times faster for the given seconds.
	/// </summary>
	public void SpeedBoostOn(float time)
	{
		speedBoostTimeCounter = time;
	}

	/// <summary>
	/// The mission is over: the soldier stops and cheers.
	/// </summary>
	public void StartEndAnimation()
	{
		isMoving = false;
		isShooting = false;
		if(navAgent != null)
		{
			navAgent.ResetPath();
		}
		if(animation != null)
		{
			animation.CrossFade("victory");
		}
	}

	protected override void Die(Transform killer)
	{
		SoldierStatics statics = GetComponent<SoldierStatics>();
		if(statics != null)
		{
			statics.MarkDead();
		}
		base.Die(killer);
	}
}
