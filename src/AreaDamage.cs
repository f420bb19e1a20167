using UnityEngine;

/// <summary>
/// A grenade, a bazooka rocket or an air strike shell: once isMoving is set it flies along its
/// forward axis and explodes when it comes down to moveToYPosition, when it has reached the point
/// it was launched at, or when its flight time runs out (a grenade thrown by hand, pushed through
/// its Rigidbody, where it lands), hitting everything within its radius through the Features
/// object's CountAreaDamage.
/// </summary>
public class AreaDamage : MonoBehaviour
{
	public bool isMoving = false;
	public float moveToYPosition = 0.0f;

	public float speed = 60.0f;
	public float maxFlightTime = 5.0f;
	public float damage = 100.0f;
	public float radius = 8.0f;
	public float damageReductionDistance = 4.0f;
	public float physicalForceForward = 2000.0f;
	public float physicalForceUp = 200.0f;
	public CountAreaDamage.DamageType damageType = CountAreaDamage.DamageType.Normal;

	/// <summary>
	/// The effect spawned where it lands: the sand explosion, or the other one on hard ground.
	/// </summary>
	public Transform explosionPrefab;
	public Transform noSandExplosionPrefab;

	private Transform shooter;
	private bool useNoSandExplosion = false;
	private float flightTime;
	private float flightDistance = Mathf.Infinity;
	private bool isExploded = false;

	/// <summary>
	/// Spawns the projectile at from, aimed at target, and sends it off at once: it explodes at
	/// the target. speedFactor scales its speed.
	/// </summary>
	public static AreaDamage Launch(Transform prefab, Vector3 from, Vector3 target, Transform shooter, float speedFactor)
	{
		if(prefab == null)
		{
			return null;
		}
		Vector3 direction = target - from;
		Quaternion rotation = direction.sqrMagnitude > 0.0f ? Quaternion.LookRotation(direction) : prefab.rotation;
		Transform copy = (Transform)Instantiate(prefab, from, rotation);
		AreaDamage projectile = copy.GetComponent<AreaDamage>();
		if(projectile != null)
		{
			projectile.SetShooter(shooter);
			projectile.speed *= speedFactor;
			projectile.moveToYPosition = target.y;
			projectile.flightDistance = direction.magnitude;
			projectile.isMoving = true;
		}
		return projectile;
	}

	public void SetShooter(Transform shooter)
	{
		this.shooter = shooter;
	}

	public void UseNoSandExplosion()
	{
		useNoSandExplosion = true;
	}

	void Update()
	{
		if(!isMoving)
		{
			return;
		}
		float step = speed * Time.deltaTime;
		flightTime += Time.deltaTime;
		flightDistance -= step;
		if(flightDistance <= 0.0f)
		{
			step += flightDistance;
		}
		Vector3 position = transform.position + transform.forward * step;
		bool isDown = transform.forward.y < 0.0f && position.y <= moveToYPosition;
		if(isDown)
		{
			position.y = moveToYPosition;
		}
		transform.position = position;
		if(isDown || flightDistance <= 0.0f || flightTime >= maxFlightTime)
		{
			Explode();
		}
	}

	/// <summary>
	/// A grenade thrown by hand (given a push on its Rigidbody instead of launched) explodes where it
	/// lands: at the first thing it hits other than its thrower.
	/// </summary>
	void OnCollisionEnter(Collision collision)
	{
		if(!isMoving && !isExploded && rigidbody != null && (shooter == null || collision.transform.root != shooter.root))
		{
			Explode();
		}
	}

	private void Explode()
	{
		isMoving = false;
		isExploded = true;
		GameObject features = GameObject.FindGameObjectWithTag("Features");
		if(features != null)
		{
			CountAreaDamage countAreaDamage = features.GetComponent<CountAreaDamage>();
			if(countAreaDamage != null)
			{
				countAreaDamage.AreaDamage(shooter, transform, radius, damage, damageReductionDistance,
					physicalForceForward, physicalForceUp, false, damageType);
			}
		}
		Transform effect = useNoSandExplosion && noSandExplosionPrefab != null ? noSandExplosionPrefab : explosionPrefab;
		if(effect != null)
		{
			Instantiate(effect, transform.position, effect.rotation);
		}
		if(LevelStatics.myMainCamera != null)
		{
			CameraFollowTarget cameraFollowTarget = LevelStatics.myMainCamera.GetComponent<CameraFollowTarget>();
			if(cameraFollowTarget != null)
			{
				cameraFollowTarget.Shake();
			}
		}
		Destroy(gameObject);
	}
}
