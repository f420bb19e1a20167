using UnityEngine;

/// <summary>
/// State of the mission being prepared or played: the difficulty chosen on the map (as stars), the
/// squad's ranks when it set out, and whether the level has started.
/// </summary>
public static class LevelStatics
{
	/// <summary>
	/// True once the mission has begun; before that the menus still show their disabled labels
	/// greyed.
	/// </summary>
	public static bool isLevelStarted = false;

	/// <summary>
	/// Stars the mission is played for: the map's difficulty 0 to 4 stored as 1 to 5.
	/// </summary>
	private static int levelStars = 0;

	/// <summary>
	/// The rank of each soldier of the squad when the mission was started, in squad order, so the
	/// debrief can tell who was promoted.
	/// </summary>
	private static SoldierStorage.SoldierRanks[] soldierRanksInLevelStart = new SoldierStorage.SoldierRanks[0];

	public static void SetLevelStars(int stars)
	{
		levelStars = stars;
	}

	public static void SetSoldierRanksInLevelStart()
	{
		SoldierStorage.SoldierData[] soldiers = SoldierStorage.activeSoldiers;
		soldierRanksInLevelStart = new SoldierStorage.SoldierRanks[soldiers.Length];
		for(int i = 0; i < soldiers.Length; i++)
		{
			soldierRanksInLevelStart[i] = SoldierStorage.GetRank(soldiers[i].xp);
		}
	}

	/// <summary>
	/// Clears what a played mission left behind, for the next one; the stars chosen on the map stay.
	/// </summary>
	public static void ResetLevelStatics()
	{
		isLevelStarted = false;
	}
}
