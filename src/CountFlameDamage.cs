using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The fire of an enemy flamer (the flame object, tagged FlamethrowerFlame): while its particles
/// are emitted it burns, every damageInterval seconds, each of its targets that stands within
/// flameLength in front of it and within flameAngle degrees of its aim. Its targets are the
/// characters of the level (soldiers, civilians, enemies) other than its own flamer; soldiers and
/// enemies who arrive during the level are added.
/// </summary>
public class CountFlameDamage : MonoBehaviour
{
	public float flameDamage = 4.0f;
	public float damageInterval = 0.25f;
	public float flameLength = 22.0f;
	public float flameAngle = 20.0f;

	private CharacterEnemyFlamer characterEnemyFlamer;
	private List<GameObject> targetEnemies = new List<GameObject>();
	private float damageIntervalCounter;

	void Start()
	{
		string[] tags = {"Soldier", "CivilianSoldier", "Civilian", "Enemy", "EnemyGuard"};
		foreach(string tag in tags)
		{
			foreach(GameObject target in GameObject.FindGameObjectsWithTag(tag))
			{
				AddTargetEnemy(target);
			}
		}
	}

	public void SetCharacterEnemyScript(CharacterEnemyFlamer enemy)
	{
		characterEnemyFlamer = enemy;
	}

	public void AddTargetEnemy(GameObject target)
	{
		if(target != null && !targetEnemies.Contains(target))
		{
			targetEnemies.Add(target);
		}
	}

	void Update()
	{
		if(particleEmitter == null || !particleEmitter.emit)
		{
			damageIntervalCounter = 0.0f;
			return;
		}
		damageIntervalCounter -= Time.deltaTime;
		if(damageIntervalCounter > 0.0f)
		{
			return;
		}
		damageIntervalCounter = damageInterval;
		Transform flamer = characterEnemyFlamer != null ? characterEnemyFlamer.transform : null;
		Vector3 forward = transform.forward;
		forward.y = 0.0f;
		foreach(GameObject target in targetEnemies.ToArray())
		{
			if(target == null || target.transform == flamer || !CharacterBase.IsAlive(target.transform))
			{
				continue;
			}
			Vector3 toTarget = target.transform.position - transform.position;
			toTarget.y = 0.0f;
			if(toTarget.sqrMagnitude > flameLength * flameLength || Vector3.Angle(forward, toTarget) > flameAngle)
			{
				continue;
			}
			Health health = target.GetComponent<Health>();
			if(health != null)
			{
				health.HitCharacter(flameDamage, flamer, true, target.transform.position, 0.0f, 0.0f, false, CountAreaDamage.DamageType.Flame);
			}
		}
	}
}
