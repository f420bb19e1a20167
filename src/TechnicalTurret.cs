using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The machine gun on an enemy technical (tagged TechnicalTurret, a child of the technical). While
/// the technical lives it turns at rotationSpeed degrees a second toward the nearest living soldier
/// within observeDistance and, once aimed, fires bursts of maxShootCount bullets, one every
/// shootingCooldown seconds, with shootingRoundCooldown seconds between bursts. It watches the
/// squad's soldiers, civilians and vehicles of the level; soldiers who arrive during the level are
/// added.
/// </summary>
public class TechnicalTurret : MonoBehaviour
{
	public Transform bulletPrefab;
	public Transform barrel;
	public float observeDistance = 35.0f;
	public float rotationSpeed = 90.0f;
	public float aimAngle = 5.0f;
	public float shootingCooldown = 0.15f;
	public int maxShootCount = 6;
	public float shootingRoundCooldown = 2.0f;
	public float shootingBulletSpeed = 60.0f;
	public float shootingDestroyBullet = 0.7f;

	private List<GameObject> observeTargets = new List<GameObject>();
	private Transform technical;
	private Health technicalHealth;
	private float shootingCooldownCounter;
	private int shootCount;

	void Start()
	{
		technical = transform.root;
		technicalHealth = technical.GetComponent<Health>();
		foreach(string tag in new string[] {"Soldier", "CivilianSoldier", "SoldierVehicle"})
		{
			foreach(GameObject target in GameObject.FindGameObjectsWithTag(tag))
			{
				AddObserveTarget(target);
			}
		}
		if(barrel == null)
		{
			barrel = transform;
		}
		shootCount = maxShootCount;
	}

	public void AddObserveTarget(GameObject target)
	{
		if(target != null && !observeTargets.Contains(target))
		{
			observeTargets.Add(target);
		}
	}

	void Update()
	{
		if(shootingCooldownCounter > 0.0f)
		{
			shootingCooldownCounter -= Time.deltaTime;
		}
		if(!LevelStatics.isLevelGameOn || (technicalHealth != null && technicalHealth.hitPoints <= 0.0f))
		{
			return;
		}
		Transform target = NearestTarget();
		if(target == null || TurnTowards(target.position, rotationSpeed * Time.deltaTime) > aimAngle || shootingCooldownCounter > 0.0f)
		{
			return;
		}
		Vector3 aim = target.position;
		aim.y = target.collider != null ? target.collider.bounds.center.y : barrel.position.y;
		BulletHit.Fire(bulletPrefab, barrel.position, aim, technical, shootingBulletSpeed, shootingDestroyBullet);
		if(barrel.audio != null)
		{
			barrel.audio.volume = GameSettings.audioEffectVolume;
			barrel.audio.Play();
		}
		shootCount--;
		shootingCooldownCounter = shootingCooldown;
		if(shootCount <= 0)
		{
			shootCount = maxShootCount;
			shootingCooldownCounter = shootingRoundCooldown;
		}
	}

	private Transform NearestTarget()
	{
		Transform nearest = null;
		float nearestDistance = observeDistance * observeDistance;
		foreach(GameObject target in observeTargets)
		{
			if(target != null && CharacterBase.IsAlive(target.transform)
				&& (target.transform.position - transform.position).sqrMagnitude <= nearestDistance)
			{
				nearest = target.transform;
				nearestDistance = (target.transform.position - transform.position).sqrMagnitude;
			}
		}
		return nearest;
	}

	/// <summary>
	/// Turns about the vertical axis toward a point by at most maxDegrees; returns the angle still
	/// left between the facing and the point.
	/// </summary>
	private float TurnTowards(Vector3 point, float maxDegrees)
	{
		Vector3 direction = point - transform.position;
		Vector3 angles = transform.eulerAngles;
		float delta = Mathf.DeltaAngle(angles.y, Mathf.Atan2(direction.x, direction.z) * Mathf.Rad2Deg);
		float step = Mathf.Clamp(delta, -maxDegrees, maxDegrees);
		angles.y += step;
		transform.eulerAngles = angles;
		return Mathf.Abs(delta - step);
	}
}
