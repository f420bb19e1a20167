using UnityEngine;

/// <summary>
/// The pickups a fallen enemy can leave, on the Features object: a prefab for each kind.
/// </summary>
public class DropTypes : MonoBehaviour
{
	public enum DropType
	{
		_NONE,
		Grenade,
		Bazooka,
		Medipack
	}

	public Transform grenadeDrop;
	public Transform bazookaDrop;
	public Transform medipackDrop;

	public Transform GetDropPrefab(DropTypes.DropType type)
	{
		switch(type)
		{
		case DropType.Grenade: return grenadeDrop;
		case DropType.Bazooka: return bazookaDrop;
		case DropType.Medipack: return medipackDrop;
		}
		return null;
	}
}
