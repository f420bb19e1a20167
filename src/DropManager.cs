using UnityEngine;

/// <summary>
/// Decides what a fallen enemy that may drop (CharacterEnemy.InitDrop) leaves behind: with chance
/// dropChance one of the pickups, each kind alike, otherwise nothing.
/// </summary>
public static class DropManager
{
	public static float dropChance = 0.3f;

	public static DropTypes.DropType GetRandomDrop()
	{
		if(Random.value >= dropChance)
		{
			return DropTypes.DropType._NONE;
		}
		return (DropTypes.DropType)Random.Range(1, System.Enum.GetValues(typeof(DropTypes.DropType)).Length);
	}
}
