using UnityEngine;

/// <summary>
/// Data shared by all soldiers across the campaign.
/// </summary>
public static class SoldiersGlobalData
{
	/// <summary>
	/// Squad size of each campaign level, indexed by level number - 1. Levels 4, 12 and 29 are
	/// the solo missions; every eighth slot ends a chapter.
	/// </summary>
	public static int[] soldierCountInLevel = new int[]
	{
		2, 2, 3, 1, 3, 3, 3, 3,
		3, 3, 3, 1, 3, 3, 4, 4,
		4, 4, 4, 4, 4, 4, 4, 4,
		4, 4, 4, 4, 1, 4, 4, 4
	};
}
