using UnityEngine;

/// <summary>
/// The pickups a fallen enemy can leave, on the Features object: an ammunition pickup prefab
/// (Ammunition) for each kind.
/// </summary>
public class DropTypes : MonoBehaviour
{
	/// <summary>
	/// The kinds follow the ammunition that pickups carry (Ammunition.AmmunitionType); _NONE is no drop.
	/// </summary>
	public enum DropType
	{
		_NONE,
		Grenade,
		Bazooka,
		AirStrike
	}

	public Transform grenadeDrop;
	public Transform bazookaDrop;
	public Transform airStrikeDrop;

	void Start()
	{
		// The level's drop table lets each of its enemies leave a pickup when it falls.
		foreach(CharacterEnemy enemy in FindObjectsOfType(typeof(CharacterEnemy)))
		{
			enemy.InitDrop(true);
		}
	}

	public Transform GetDropPrefab(DropTypes.DropType type)
	{
		switch(type)
		{
		case DropType.Grenade: return grenadeDrop;
		case DropType.Bazooka: return bazookaDrop;
		case DropType.AirStrike: return airStrikeDrop;
		}
		return null;
	}
}
