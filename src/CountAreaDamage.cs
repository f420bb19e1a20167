using UnityEngine;

/// <summary>
/// Explosion damage, on the level's Features object: everything with hit points within the radius
/// is hit, fully up to damageReductionDistance from the edge and less and less beyond.
/// </summary>
public class CountAreaDamage : MonoBehaviour
{
	/// <summary>
	/// What did the damage: Normal is a grenade's explosion; Bullet is a single shot, Flame a flamethrower's fire.
	/// </summary>
	public enum DamageType
	{
		Normal,
		Bazooka,
		SoldierAirStrike,
		FlamethrowerExplosion,
		Bullet,
		Flame
	}

	/// <summary>
	/// Hits every Health within radius of the shooter's position (or of target's, when given).
	/// With hitOwnSide false, things tagged as the shooter is are spared.
	/// </summary>
	public void AreaDamage(Transform shooter, Transform target, float radius, float damage, float damageReductionDistance,
		float physicalForceForward, float physicalForceUp, bool hitOwnSide, CountAreaDamage.DamageType damageType)
	{
		Vector3 center = target != null ? target.position : shooter.position;
		string shooterTag = shooter != null ? shooter.tag : null;
		foreach(Health health in FindObjectsOfType<Health>())
		{
			if(health.hitPoints <= 0.0f || (!hitOwnSide && health.tag == shooterTag))
			{
				continue;
			}
			float distance = Vector3.Distance(health.transform.position, center);
			if(distance > radius)
			{
				continue;
			}
			float factor = damageReductionDistance > 0.0f ? Mathf.Clamp01((radius - distance) / damageReductionDistance) : 1.0f;
			health.HitCharacter(damage * factor, shooter, true, center, physicalForceForward, physicalForceUp, false, damageType);
		}
	}
}
