using UnityEngine;

/// <summary>
/// The squad's armed vehicle (a technical with a gun turret), driven in the vehicle missions: it
/// has hit points, turns its turret to the shooting target and fires like a soldier (a bullet
/// every shootingCooldown seconds, a reload after maxShootCount bullets); it can also throw
/// grenades and fire bazookas. At zero hit points it is a wreck (isDead).
/// </summary>
public class SoldierTechnical : Health
{
	public bool isDead = false;
	public bool isShooting = false;
	public bool canHitWounded = false;

	public int maxShootCount = 10;
	public float shootingCooldown = 0.25f;
	public float shootingRoundCooldown = 2.0f;
	public float shootingBulletSpeed = 80.0f;
	public float shootingDestroyBullet = 0.6f;

	public Transform bulletPrefab;
	public Transform grenadePrefab;
	public Transform bazookaPrefab;

	/// <summary>
	/// The part that turns toward the target, and the muzzle the bullets leave from; both default
	/// to the vehicle itself.
	/// </summary>
	public Transform turret;
	public Transform barrel;

	private Transform shootingTarget;
	private float shootingCooldownCounter;
	private float shootingRoundCooldownCounter;
	private int shootCount;

	void Start()
	{
		if(turret == null)
		{
			turret = transform;
		}
		if(barrel == null)
		{
			barrel = turret;
		}
		shootCount = maxShootCount;
	}

	void Update()
	{
		if(isDead || !isShooting)
		{
			return;
		}
		if(shootingTarget == null || !CharacterBase.IsAlive(shootingTarget))
		{
			isShooting = false;
			return;
		}
		RotateTurret();
		if(shootingRoundCooldownCounter > 0.0f)
		{
			shootingRoundCooldownCounter -= Time.deltaTime;
			return;
		}
		shootingCooldownCounter -= Time.deltaTime;
		if(shootingCooldownCounter <= 0.0f)
		{
			shootingCooldownCounter = shootingCooldown;
			Shoot();
			if(--shootCount <= 0)
			{
				shootCount = maxShootCount;
				shootingRoundCooldownCounter = shootingRoundCooldown;
			}
		}
	}

	public void SetShootingTarget(Transform target)
	{
		shootingTarget = target;
	}

	public void SetShootingCooldownCounter(float value)
	{
		shootingCooldownCounter = value;
	}

	public void SetShootCount(int count)
	{
		shootCount = count;
		shootingRoundCooldownCounter = 0.0f;
	}

	/// <summary>
	/// Turns the turret about the vertical axis toward the shooting target.
	/// </summary>
	public void RotateTurret()
	{
		if(shootingTarget != null && !isDead)
		{
			Vector3 point = shootingTarget.position;
			point.y = turret.position.y;
			if((point - turret.position).sqrMagnitude > 0.0001f)
			{
				turret.LookAt(point);
			}
		}
	}

	/// <summary>
	/// One bullet from the barrel at the shooting target, now.
	/// </summary>
	public void Shoot()
	{
		if(shootingTarget != null && !isDead)
		{
			BulletHit.Fire(bulletPrefab, barrel.position, shootingTarget.position + Vector3.up, transform, shootingBulletSpeed, shootingDestroyBullet);
		}
	}

	public void ThrowGrenade(Vector3 from, Transform thrower, Vector3 target, float speedFactor)
	{
		AreaDamage.Launch(grenadePrefab, from + Vector3.up * 2.0f, target, thrower, speedFactor);
	}

	public void FireBazooka(Transform from, Transform shooter, Vector3 target, float speedFactor)
	{
		AreaDamage.Launch(bazookaPrefab, from.position + Vector3.up * 2.0f, target, shooter, speedFactor);
	}

	protected override void Die(Transform killer)
	{
		isDead = true;
		isShooting = false;
	}
}
