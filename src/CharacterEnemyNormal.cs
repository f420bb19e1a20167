using UnityEngine;

/// <summary>
/// The ordinary rifleman enemy. With dynamic evade on he dodges when shot at instead of turning
/// to fire back.
/// </summary>
public class CharacterEnemyNormal : CharacterEnemy
{
	public bool isDynamicEvadeOn = false;

	public bool IsDynamicEvadeOn()
	{
		return isDynamicEvadeOn;
	}
}
