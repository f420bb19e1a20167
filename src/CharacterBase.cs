using UnityEngine;

/// <summary>
/// What soldiers, enemies and civilians share: hit points (Health), walking to a movement target
/// with the NavMeshAgent, and shooting. While isShooting is set and the shooting target lives, a
/// bullet is fired every shootingCooldown seconds; after maxShootCount bullets the character
/// reloads for shootingRoundCooldown seconds. Bullets fly at shootingBulletSpeed for
/// shootingDestroyBullet seconds. At zero hit points the character dies and its body is removed
/// after deadBodyTime seconds.
/// </summary>
public class CharacterBase : Health
{
	public bool isDead = false;
	public bool isMoving = false;
	public bool isShooting = false;
	public bool isCover = false;
	public bool isWounded = false;
	public bool isWaterWalking = false;

	public Transform bulletPrefab;
	public float shootingCooldown = 0.5f;
	public int maxShootCount = 5;
	public float shootingRoundCooldown = 1.5f;
	public float shootingBulletSpeed = 60.0f;
	public float shootingDestroyBullet = 0.6f;
	public float maxBulletDistance = 36.0f;

	/// <summary>
	/// Walking speeds on land and in water.
	/// </summary>
	public float astarSpeed = 8.0f;
	public float astarSpeedWater = 4.0f;

	public float deadBodyTime = 3.0f;

	/// <summary>
	/// The points a patrolling character walks through, in order.
	/// </summary>
	public Transform[] checkPoints;

	protected Transform myTransform;
	protected NavMeshAgent navAgent;
	protected LevelMusic levelMusic;
	protected Transform barrel;
	protected Renderer checkCanShootRenderer;
	protected Transform shootingTarget;
	protected bool canShoot = true;
	protected bool useNormalTargets = true;
	protected bool usePreShooting = false;
	protected string idleAnimationName = "idle";
	protected int currentCheckPointIndex = 0;
	protected int updateLookAtSkipCounter = 0;
	protected float shootingRoundCooldownCounter = 0.0f;
	protected CommandPoints.CommandPointsType commandPointsType = CommandPoints.CommandPointsType.PrimaryMission;

	private Vector3 movementTarget;
	private float shootingCooldownCounter = 0.0f;
	private int shootCount;

	protected override void Awake()
	{
		base.Awake();
		myTransform = transform;
	}

	protected virtual void Start()
	{
		myTransform = transform;
		navAgent = GetComponent<NavMeshAgent>();
		if(navAgent != null)
		{
			navAgent.speed = GetMoveSpeed();
		}
		GameObject music = GameObject.FindGameObjectWithTag("LevelMusic");
		if(music != null)
		{
			levelMusic = music.GetComponent<LevelMusic>();
		}
		barrel = FindChild(myTransform, "barrel");
		if(barrel == null)
		{
			barrel = myTransform;
		}
		checkCanShootRenderer = GetComponentInChildren<Renderer>();
		shootCount = maxShootCount;
		movementTarget = myTransform.position;
	}

	protected virtual void Update()
	{
		updateLookAtSkipCounter++;
		if(isDead)
		{
			return;
		}
		if(navAgent != null)
		{
			// The agent walks only while the character is moving: clearing isMoving halts him where
			// he is (an enemy stopping to fire or throw, a civilian close enough to the one he follows).
			navAgent.speed = isMoving ? GetMoveSpeed() : 0.0f;
			// The walk ends when the agent has come within its stopping distance of the target.
			if(isMoving && !navAgent.pathPending && navAgent.remainingDistance <= navAgent.stoppingDistance + 0.1f)
			{
				isMoving = false;
				// A walk that reached the current checkpoint goes on along the route.
				if(checkPoints != null && currentCheckPointIndex < checkPoints.Length && checkPoints[currentCheckPointIndex] != null
					&& movementTarget == checkPoints[currentCheckPointIndex].position)
				{
					TriggerCharacterInCheckPoint();
				}
			}
		}
		if(isShooting && canShoot)
		{
			UpdateShooting();
		}
	}

	private void UpdateShooting()
	{
		if(shootingTarget == null || !IsAlive(shootingTarget))
		{
			isShooting = false;
			return;
		}
		if(!isMoving)
		{
			TurnTo(shootingTarget.position);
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
			FireBullet();
			shootCount--;
			if(shootCount <= 0)
			{
				shootCount = maxShootCount;
				shootingRoundCooldownCounter = shootingRoundCooldown;
			}
		}
	}

	/// <summary>
	/// Fires one bullet from the barrel at the shooting target's middle.
	/// </summary>
	protected void FireBullet()
	{
		if(shootingTarget == null)
		{
			return;
		}
		Vector3 aim = shootingTarget.position;
		Collider targetCollider = shootingTarget.collider;
		aim.y = targetCollider != null ? targetCollider.bounds.center.y : barrel.position.y;
		BulletHit.Fire(bulletPrefab, barrel.position, aim, myTransform, shootingBulletSpeed, shootingDestroyBullet);
		if(barrel.audio != null)
		{
			barrel.audio.Play();
		}
	}

	/// <summary>
	/// Speed of the walk: the water speed while wading.
	/// </summary>
	protected virtual float GetMoveSpeed()
	{
		return isWaterWalking ? astarSpeedWater : astarSpeed;
	}

	/// <summary>
	/// Whether a target is still worth shooting at: a living character or anything with hit
	/// points left; other targets (marks on the ground) always are.
	/// </summary>
	public static bool IsAlive(Transform target)
	{
		CharacterBase character = target.GetComponent<CharacterBase>();
		if(character != null)
		{
			return !character.isDead;
		}
		SoldierTechnical technical = target.GetComponent<SoldierTechnical>();
		if(technical != null)
		{
			return !technical.isDead;
		}
		SoldierHelicopter helicopter = target.GetComponent<SoldierHelicopter>();
		if(helicopter != null)
		{
			return !helicopter.isDead;
		}
		Health health = target.GetComponent<Health>();
		return health == null || health.hitPoints > 0.0f;
	}

	/// <summary>
	/// Turns about the vertical axis only, to face a point.
	/// </summary>
	protected void TurnTo(Vector3 point)
	{
		point.y = myTransform.position.y;
		if((point - myTransform.position).sqrMagnitude > 0.0001f)
		{
			myTransform.LookAt(point);
		}
	}

	private static Transform FindChild(Transform parent, string childName)
	{
		foreach(Transform child in parent)
		{
			if(child.name.ToLower() == childName)
			{
				return child;
			}
			Transform found = FindChild(child, childName);
			if(found != null)
			{
				return found;
			}
		}
		return null;
	}

	public void SetShootingTarget(Transform target)
	{
		shootingTarget = target;
	}

	public void SetShootingCooldownCounter(float value)
	{
		shootingCooldownCounter = value;
	}

	/// <summary>
	/// Sets how many bullets are left before the next reload (an order to fire fills it up).
	/// </summary>
	public void SetShootCount(int count)
	{
		shootCount = count;
		shootingRoundCooldownCounter = 0.0f;
	}

	protected Vector3 GetMovementTarget()
	{
		return movementTarget;
	}

	protected void SetMovementTarget(Vector3 target)
	{
		movementTarget = target;
	}

	/// <summary>
	/// True while the agent really walks (it may stand still waiting for a path).
	/// </summary>
	protected bool isActuallyMoving()
	{
		return navAgent != null && navAgent.velocity.sqrMagnitude > 0.01f;
	}

	/// <summary>
	/// True when the target is within distance and within angle degrees to either side of this
	/// character's facing, with no building or wall in between.
	/// </summary>
	protected bool LookTarget(Transform target, float angle, float distance)
	{
		if(target == null)
		{
			return false;
		}
		Vector3 toTarget = target.position - myTransform.position;
		toTarget.y = 0.0f;
		if(toTarget.sqrMagnitude > distance * distance)
		{
			return false;
		}
		Vector3 forward = myTransform.forward;
		forward.y = 0.0f;
		if(toTarget.sqrMagnitude > 0.0001f && Vector3.Angle(forward, toTarget) > angle)
		{
			return false;
		}
		int blockingMask = 1 << LayerMask.NameToLayer("Props and Buildings") | 1 << LayerMask.NameToLayer("Destructible Buildings")
			| 1 << LayerMask.NameToLayer("BlockBullet");
		Vector3 eye = myTransform.position + Vector3.up;
		Vector3 targetEye = target.position + Vector3.up;
		RaycastHit hit;
		return !Physics.Raycast(eye, targetEye - eye, out hit, Vector3.Distance(eye, targetEye), blockingMask);
	}

	/// <summary>
	/// Shows the next patrol point of checkPoints (the one at currentCheckPointIndex).
	/// </summary>
	protected void ActivateNextCheckPoint()
	{
		if(checkPoints != null && currentCheckPointIndex < checkPoints.Length && checkPoints[currentCheckPointIndex] != null)
		{
			checkPoints[currentCheckPointIndex].gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Something happened that sets this character going (an alarm, a rescue); subclasses say
	/// what it does.
	/// </summary>
	public virtual void TriggerCharacter()
	{
	}

	/// <summary>
	/// The character reached its current patrol point: it goes on to the next one, if any.
	/// </summary>
	public virtual void TriggerCharacterInCheckPoint()
	{
		currentCheckPointIndex++;
		if(checkPoints != null && currentCheckPointIndex < checkPoints.Length)
		{
			TriggerCharacter();
		}
	}

	/// <summary>
	/// Goes down into cover: the walk and the shooting stop.
	/// </summary>
	public void TakeCover()
	{
		isCover = true;
		isMoving = false;
		isShooting = false;
		if(navAgent != null)
		{
			navAgent.ResetPath();
		}
		if(animation != null)
		{
			animation.CrossFade("cover");
		}
	}

	public override void HitCharacter(float hitForce, Transform enemyTarget, bool showHit, Vector3 hitOrExplosionPosition,
		float hitPhysicalForceForward, float hitPhysicalForceUp, bool isBullet, CountAreaDamage.DamageType damageType)
	{
		if(isDead)
		{
			return;
		}
		base.HitCharacter(hitForce, enemyTarget, showHit, hitOrExplosionPosition, hitPhysicalForceForward, hitPhysicalForceUp, isBullet, damageType);
	}

	/// <summary>
	/// Falls dead: no more walking or shooting; the body is taken away after deadBodyTime.
	/// </summary>
	protected override void Die(Transform killer)
	{
		isDead = true;
		isMoving = false;
		isShooting = false;
		if(navAgent != null)
		{
			navAgent.ResetPath();
			navAgent.enabled = false;
		}
		if(animation != null)
		{
			animation.CrossFade("death");
		}
		CharacterCematery.Kill(gameObject, deadBodyTime, false, commandPointsType);
	}

	/// <summary>
	/// For subclasses that clean up after themselves.
	/// </summary>
	public virtual void OnDestroy()
	{
	}
}
