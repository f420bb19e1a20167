using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The fire of an enemy flamer: it burns the soldiers it touches. It knows its flamer and the
/// soldiers it may burn; ones that arrive during the level are added.
/// </summary>
public class CountFlameDamage : MonoBehaviour
{
	private CharacterEnemyFlamer characterEnemyFlamer;
	private List<GameObject> targetEnemies = new List<GameObject>();

	public void SetCharacterEnemyScript(CharacterEnemyFlamer enemy)
	{
		characterEnemyFlamer = enemy;
	}

	public void AddTargetEnemy(GameObject target)
	{
		if(target != null)
		{
			targetEnemies.Add(target);
		}
	}
}
