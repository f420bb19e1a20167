using UnityEngine;

/// <summary>
/// The machine gun on an enemy technical (tagged TechnicalTurret, a child of the technical). It
/// watches, turns and aims as a tank's turret does, and fires bursts of maxShootCount bullets, one
/// every shootingCooldown seconds, with shootingRoundCooldown seconds between bursts.
/// </summary>
public class TechnicalTurret : TankTurret
{
	public Transform bulletPrefab;
	public int maxShootCount = 6;
	public float shootingRoundCooldown = 2.0f;
	public float shootingBulletSpeed = 60.0f;
	public float shootingDestroyBullet = 0.7f;

	private int shootCount;

	public TechnicalTurret()
	{
		observeDistance = 35.0f;
		rotationSpeed = 90.0f;
		shootingCooldown = 0.15f;
	}

	protected override void Start()
	{
		base.Start();
		shootCount = maxShootCount;
		shootingCooldownCounter = 0.0f;
	}

	protected override void Fire(Transform target)
	{
		Vector3 aim = target.position;
		aim.y = target.collider != null ? target.collider.bounds.center.y : barrel.position.y;
		BulletHit.Fire(bulletPrefab, barrel.position, aim, tank, shootingBulletSpeed, shootingDestroyBullet);
		shootCount--;
		if(shootCount <= 0)
		{
			shootCount = maxShootCount;
			shootingCooldownCounter = shootingRoundCooldown;
		}
	}
}
