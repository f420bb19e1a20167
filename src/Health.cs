using UnityEngine;

/// <summary>
/// Hit points of anything that can be shot: characters, vehicles, buildings, barrels. A hit takes
/// hit points off and shows the health bar; at zero the object is destroyed (characters die in
/// their own way, see CharacterBase).
/// </summary>
public class Health : MonoBehaviour
{
	public float hitPoints = 100.0f;

	/// <summary>
	/// The hit points set in the inspector, taken at Awake; difficulty factors and healing are
	/// measured against them.
	/// </summary>
	private float originalHitPoints = -1.0f;

	private HealthBar healthBar;

	protected virtual void Awake()
	{
		originalHitPoints = hitPoints;
	}

	public float GetOriginalHitPoints()
	{
		if(originalHitPoints < 0.0f)
		{
			originalHitPoints = hitPoints;
		}
		return originalHitPoints;
	}

	/// <summary>
	/// Sets the current hit points; the original value stays as it was.
	/// </summary>
	public void SetHitPoints(float hp)
	{
		GetOriginalHitPoints();
		hitPoints = hp;
	}

	/// <summary>
	/// Shows the health bar found among the children, if there is one, for its show time.
	/// </summary>
	public void ShowHealthBar()
	{
		if(healthBar == null)
		{
			healthBar = GetComponentInChildren<HealthBar>();
		}
		if(healthBar != null)
		{
			healthBar.Show();
		}
	}

	/// <summary>
	/// A hit by a bullet or an explosion: hitForce hit points are lost; at zero Die is called once.
	/// Hits on something already at zero do nothing here.
	/// </summary>
	public virtual void HitCharacter(float hitForce, Transform enemyTarget, bool showHit, Vector3 hitOrExplosionPosition,
		float hitPhysicalForceForward, float hitPhysicalForceUp, bool isBullet, CountAreaDamage.DamageType damageType)
	{
		if(hitPoints <= 0.0f)
		{
			return;
		}
		hitPoints -= hitForce;
		if(showHit)
		{
			ShowHealthBar();
		}
		if(hitPoints <= 0.0f)
		{
			hitPoints = 0.0f;
			Die(enemyTarget);
		}
	}

	/// <summary>
	/// Things without a character script are simply removed.
	/// </summary>
	protected virtual void Die(Transform killer)
	{
		Destroy(gameObject);
	}
}
