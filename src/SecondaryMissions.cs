using UnityEngine;

/// <summary>
/// The bonus objectives of each mission, 0 to 32, and the language file keys of their texts.
/// </summary>
public static class SecondaryMissions
{
	/// <summary>
	/// NONE: the mission has no objectives to score (the boot camp); Normal: it is scored as it is
	/// played, with no bonus objective (the bonus missions); the others are bonus objectives.
	/// </summary>
	public enum SecondaryLevelEndModes
	{
		NONE,
		Normal,
		NoCasualties,
		KillAllEnemies,
		CollectAll
	}

	private const SecondaryLevelEndModes NoLoss = SecondaryLevelEndModes.NoCasualties;
	private const SecondaryLevelEndModes Kill = SecondaryLevelEndModes.KillAllEnemies;
	private const SecondaryLevelEndModes Collect = SecondaryLevelEndModes.CollectAll;
	private const SecondaryLevelEndModes Normal = SecondaryLevelEndModes.Normal;

	private static readonly SecondaryLevelEndModes[] levelSecondaryMissions = new SecondaryLevelEndModes[]
	{
		SecondaryLevelEndModes.NONE,
		NoLoss, Kill, NoLoss, NoLoss, Kill, Collect, NoLoss, Normal,
		Collect, NoLoss, Kill, NoLoss, NoLoss, Collect, NoLoss, Normal,
		Kill, Collect, NoLoss, Kill, Collect, NoLoss, Kill, Normal,
		Collect, NoLoss, Kill, Collect, NoLoss, Kill, NoLoss, Normal
	};

	public static SecondaryLevelEndModes[] GetLevelSecondaryMissions(int level)
	{
		return new SecondaryLevelEndModes[] { levelSecondaryMissions[level] };
	}

	/// <summary>
	/// The language file keys of the mission's bonus objectives; none when it has none.
	/// </summary>
	public static string[] GetLevelSecondaryMissionTexts(int level)
	{
		switch(levelSecondaryMissions[level])
		{
		case SecondaryLevelEndModes.NoCasualties: return new string[] { "SECONDARY_MISSION_NO_CASUALTIES" };
		case SecondaryLevelEndModes.KillAllEnemies: return new string[] { "SECONDARY_MISSION_KILL_ALL_ENEMIES" };
		case SecondaryLevelEndModes.CollectAll: return new string[] { "SECONDARY_MISSION_COLLECT_ALL" };
		default: return new string[0];
		}
	}
}
