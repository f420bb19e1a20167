using UnityEngine;

/// <summary>
/// The trigger on a charging enemy (its child named "SuicideTrigger", with a trigger collider): it
/// is armed (enabled) only while the charge lasts, and when it touches a living soldier, civilian
/// following the squad or squad vehicle the enemy blows itself up.
/// </summary>
public class SuicideTrigger : MonoBehaviour
{
	void OnTriggerEnter(Collider other)
	{
		// The engine reports trigger contacts to disabled scripts too; a disarmed trigger ignores them.
		if(!enabled)
		{
			return;
		}
		string tag = other.transform.tag;
		if(tag != "Soldier" && tag != "CivilianSoldier" && tag != "SoldierVehicle")
		{
			return;
		}
		if(!CharacterBase.IsAlive(other.transform))
		{
			return;
		}
		CharacterEnemySuicide enemy = transform.parent != null ? transform.parent.GetComponent<CharacterEnemySuicide>() : null;
		if(enemy != null)
		{
			enemy.SuicideExplosion();
		}
	}
}
