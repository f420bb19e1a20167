using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The turret of an enemy tank (tagged TankTurret, a child of the tank). While canShoot is set and
/// the tank lives, it turns at rotationSpeed degrees a second toward the nearest living soldier
/// within observeDistance and, once aimed, fires a shell (an AreaDamage projectile) at him every
/// shootingCooldown seconds. It watches the squad's soldiers, civilians and vehicles of the level;
/// soldiers who arrive during the level are added.
/// </summary>
public class TankTurret : MonoBehaviour
{
	public bool canShoot = true;
	public Transform shellPrefab;
	public Transform barrel;
	public float observeDistance = 40.0f;
	public float rotationSpeed = 45.0f;
	public float aimAngle = 5.0f;
	public float shootingCooldown = 4.0f;

	private List<GameObject> observeTargets = new List<GameObject>();
	protected Transform tank;
	private Health tankHealth;
	protected float shootingCooldownCounter;

	protected virtual void Start()
	{
		tank = transform.root;
		tankHealth = tank.GetComponent<Health>();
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
		shootingCooldownCounter = shootingCooldown;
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
		if(!canShoot || !LevelStatics.isLevelGameOn || (tankHealth != null && tankHealth.hitPoints <= 0.0f))
		{
			return;
		}
		Transform target = NearestTarget();
		if(target != null && TurnTowards(target.position, rotationSpeed * Time.deltaTime) <= aimAngle && shootingCooldownCounter <= 0.0f)
		{
			shootingCooldownCounter = shootingCooldown;
			Fire(target);
			if(barrel.audio != null)
			{
				barrel.audio.volume = GameSettings.audioEffectVolume;
				barrel.audio.Play();
			}
		}
	}

	/// <summary>
	/// Fires one round at the target: the tank's gun a shell.
	/// </summary>
	protected virtual void Fire(Transform target)
	{
		AreaDamage.Launch(shellPrefab, barrel.position, target.position, tank, 1.0f);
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
