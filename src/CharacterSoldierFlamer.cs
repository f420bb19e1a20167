using UnityEngine;
using System.Collections;

/// <summary>
/// A flamethrower soldier: instead of bullets he sprays fire for flameTime seconds at a target in
/// front of him, burning it by flameDamage every flameDamageInterval seconds while it is within
/// flameDistance. He is shooting (isShooting) while the flame burns.
/// </summary>
public class CharacterSoldierFlamer : CharacterSoldier
{
	public float flameTime = 1.5f;
	public float flameDistance = 15.0f;
	public float flameDamage = 5.0f;
	public float flameDamageInterval = 0.25f;

	/// <summary>
	/// The flame's particles, switched on while the attack lasts.
	/// </summary>
	public ParticleEmitter flame;

	protected override void Start()
	{
		base.Start();
		// The flame does the damage; no bullets are fired.
		canShoot = false;
	}

	public void DoFlamerAttack(Transform target)
	{
		if(isDead || target == null)
		{
			return;
		}
		SetShootingTarget(target);
		isShooting = true;
		StopCoroutine("Flame");
		StartCoroutine("Flame", target);
	}

	IEnumerator Flame(Transform target)
	{
		if(flame != null)
		{
			flame.emit = true;
		}
		if(animation != null)
		{
			animation.CrossFade("shoot_idle");
		}
		float endTime = Time.time + flameTime;
		while(Time.time < endTime && !isDead && target != null && IsAlive(target))
		{
			TurnTo(target.position);
			if((target.position - myTransform.position).sqrMagnitude <= flameDistance * flameDistance)
			{
				Health health = target.GetComponent<Health>();
				if(health != null)
				{
					health.HitCharacter(flameDamage, myTransform, true, target.position, 0.0f, 0.0f, false, CountAreaDamage.DamageType.Flame);
				}
			}
			yield return new WaitForSeconds(flameDamageInterval);
		}
		if(flame != null)
		{
			flame.emit = false;
		}
		isShooting = false;
	}
}
