using UnityEngine;

/// <summary>
/// The squad's helicopter in the helicopter missions: it has hit points and fires like a soldier
/// (a bullet every shootingCooldown seconds, a reload after maxShootCount bullets); while
/// isLookingShootingTarget is set it turns to face the target. At zero hit points it is down
/// (isDead).
/// </summary>
public class SoldierHelicopter : Health
{
	public bool isDead = false;
	public bool isShooting = false;
	public bool canHitWounded = false;
	public bool isLookingShootingTarget = false;

	public int maxShootCount = 10;
	public float shootingCooldown = 0.2f;
	public float shootingRoundCooldown = 2.0f;
	public float shootingBulletSpeed = 80.0f;
	public float shootingDestroyBullet = 0.8f;
	public float turnSpeed = 3.0f;

	public Transform bulletPrefab;

	private Transform shootingTarget;
	private float shootingCooldownCounter;
	private float shootingRoundCooldownCounter;
	private int shootCount;

	void Start()
	{
		shootCount = maxShootCount;
	}

	void Update()
	{
		if(isDead)
		{
			return;
		}
		if(shootingTarget == null || !CharacterBase.IsAlive(shootingTarget))
		{
			isShooting = false;
			isLookingShootingTarget = false;
			return;
		}
		if(isLookingShootingTarget)
		{
			Vector3 direction = shootingTarget.position - transform.position;
			direction.y = 0.0f;
			if(direction.sqrMagnitude > 0.0001f)
			{
				transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(direction), turnSpeed * Time.deltaTime);
			}
		}
		if(!isShooting)
		{
			return;
		}
		if(shootingRoundCooldownCounter > 0.0f)
		{
			shootingRoundCooldownCounter -= Time.deltaTime;
			return;
		}
		shootingCooldownCounter -= Time.deltaTime;
		if(shootingCooldownCounter <= 0.0f)
		{
			shootingCooldownCounter = shootingCooldown;
			BulletHit.Fire(bulletPrefab, transform.position, shootingTarget.position + Vector3.up, transform, shootingBulletSpeed, shootingDestroyBullet);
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

	protected override void Die(Transform killer)
	{
		isDead = true;
		isShooting = false;
	}
}
