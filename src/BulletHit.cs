using UnityEngine;

/// <summary>
/// A bullet in flight: it moves along its forward axis and, each frame, looks along the stretch
/// it covers for the first thing with hit points that is not on the shooter's side (a different
/// tag). That thing takes hitForce; walls and the ground stop the bullet; it is gone after its
/// life time, which with its speed makes the range.
/// </summary>
public class BulletHit : MonoBehaviour
{
	public float hitForce = 10.0f;
	public float hitPhysicalForceForward = 0.0f;
	public float hitPhysicalForceUp = 0.0f;

	private Transform shooter;
	private string shooterTag;
	private float speed;
	private float lifeTimeCounter;
	private bool isFlying;

	private static readonly string[] blockingLayers = new string[] {"Ground", "Props and Buildings", "BlockBullet"};

	/// <summary>
	/// Spawns a bullet from the prefab at from, aimed at target, flying at speed for lifeTime
	/// seconds. Returns the bullet, or null without a prefab.
	/// </summary>
	public static BulletHit Fire(Transform prefab, Vector3 from, Vector3 target, Transform shooter, float speed, float lifeTime)
	{
		if(prefab == null)
		{
			return null;
		}
		Vector3 direction = target - from;
		Quaternion rotation = direction.sqrMagnitude > 0.0f ? Quaternion.LookRotation(direction) : prefab.rotation;
		Transform copy = (Transform)Instantiate(prefab, from, rotation);
		BulletHit bullet = copy.GetComponent<BulletHit>();
		if(bullet != null)
		{
			bullet.shooter = shooter;
			bullet.shooterTag = shooter != null ? shooter.tag : null;
			bullet.speed = speed;
			bullet.lifeTimeCounter = lifeTime;
			bullet.isFlying = true;
		}
		return bullet;
	}

	void Update()
	{
		if(!isFlying)
		{
			return;
		}
		float step = speed * Time.deltaTime;
		RaycastHit[] hits = Physics.RaycastAll(transform.position, transform.forward, step);
		foreach(RaycastHit hit in hits)
		{
			Health health = FindHealth(hit.collider.transform);
			if(health != null)
			{
				CharacterBase character = health as CharacterBase;
				bool isDeadCharacter = character != null && character.isDead;
				if(health.transform != shooter && health.tag != shooterTag && !isDeadCharacter && health.hitPoints > 0.0f)
				{
					health.HitCharacter(hitForce, shooter, true, hit.point, hitPhysicalForceForward, hitPhysicalForceUp, true, CountAreaDamage.DamageType.Bullet);
					Destroy(gameObject);
					isFlying = false;
					return;
				}
			}
			else if(IsBlocking(hit.collider.gameObject.layer))
			{
				Destroy(gameObject);
				isFlying = false;
				return;
			}
		}
		transform.position += transform.forward * step;
		lifeTimeCounter -= Time.deltaTime;
		if(lifeTimeCounter <= 0.0f)
		{
			Destroy(gameObject);
			isFlying = false;
		}
	}

	/// <summary>
	/// The hit points of a collider's object or of the nearest parent that has them (characters
	/// carry extra colliders on child objects).
	/// </summary>
	private static Health FindHealth(Transform t)
	{
		for(; t != null; t = t.parent)
		{
			Health health = t.GetComponent<Health>();
			if(health != null)
			{
				return health;
			}
		}
		return null;
	}

	private static bool IsBlocking(int layer)
	{
		for(int i = 0; i < blockingLayers.Length; i++)
		{
			if(layer == LayerMask.NameToLayer(blockingLayers[i]))
			{
				return true;
			}
		}
		return false;
	}
}
