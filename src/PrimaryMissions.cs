using UnityEngine;

/// <summary>
/// The main objectives of each mission (0 is the boot camp, every eighth mission a world's bonus
/// mission) and the language file keys of their texts.
/// </summary>
public static class PrimaryMissions
{
	public enum LevelEndModes
	{
		KillAllEnemies,
		GoToExtractionPoint,
		RescuePrisoners,
		Bodyguard,
		DestroyTargets,
		Survive
	}

	private const LevelEndModes Kill = LevelEndModes.KillAllEnemies;
	private const LevelEndModes Extract = LevelEndModes.GoToExtractionPoint;
	private const LevelEndModes Rescue = LevelEndModes.RescuePrisoners;
	private const LevelEndModes Escort = LevelEndModes.Bodyguard;
	private const LevelEndModes Destroy = LevelEndModes.DestroyTargets;
	private const LevelEndModes Survive = LevelEndModes.Survive;

	/// <summary>
	/// Objectives by mission number, 0 to 32.
	/// </summary>
	private static readonly LevelEndModes[][] levelPrimaryMissions = new LevelEndModes[][]
	{
		new LevelEndModes[] { Extract },
		new LevelEndModes[] { Kill }, new LevelEndModes[] { Rescue }, new LevelEndModes[] { Destroy }, new LevelEndModes[] { Extract },
		new LevelEndModes[] { Escort }, new LevelEndModes[] { Rescue }, new LevelEndModes[] { Kill, Extract }, new LevelEndModes[] { Survive },
		new LevelEndModes[] { Kill }, new LevelEndModes[] { Destroy }, new LevelEndModes[] { Rescue }, new LevelEndModes[] { Extract },
		new LevelEndModes[] { Escort }, new LevelEndModes[] { Destroy }, new LevelEndModes[] { Kill, Extract }, new LevelEndModes[] { Survive },
		new LevelEndModes[] { Rescue }, new LevelEndModes[] { Kill }, new LevelEndModes[] { Escort }, new LevelEndModes[] { Destroy },
		new LevelEndModes[] { Rescue, Extract }, new LevelEndModes[] { Kill }, new LevelEndModes[] { Destroy, Extract }, new LevelEndModes[] { Survive },
		new LevelEndModes[] { Kill }, new LevelEndModes[] { Escort }, new LevelEndModes[] { Rescue }, new LevelEndModes[] { Destroy },
		new LevelEndModes[] { Extract }, new LevelEndModes[] { Escort, Extract }, new LevelEndModes[] { Kill, Destroy }, new LevelEndModes[] { Survive }
	};

	public static LevelEndModes[] GetLevelPrimaryMissions(int level)
	{
		return levelPrimaryMissions[level];
	}

	/// <summary>
	/// The language file keys of the mission's objectives, in the same order.
	/// </summary>
	public static string[] GetLevelPrimaryMissionTexts(int level)
	{
		LevelEndModes[] modes = levelPrimaryMissions[level];
		string[] texts = new string[modes.Length];
		for(int i = 0; i < modes.Length; i++)
		{
			texts[i] = GetText(modes[i]);
		}
		return texts;
	}

	public static bool IsLevelEndMode(int level, LevelEndModes mode)
	{
		return System.Array.IndexOf(levelPrimaryMissions[level], mode) >= 0;
	}

	/// <summary>
	/// Objectives tied to a place (prisoners, targets, the extraction point, the person to guard)
	/// are marked on the map; killing everyone or surviving is not.
	/// </summary>
	public static bool DoWeShowMarker(LevelEndModes mode)
	{
		return mode != LevelEndModes.KillAllEnemies && mode != LevelEndModes.Survive;
	}

	private static string GetText(LevelEndModes mode)
	{
		switch(mode)
		{
		case LevelEndModes.KillAllEnemies: return "PRIMARY_MISSION_KILL_ALL_ENEMIES";
		case LevelEndModes.GoToExtractionPoint: return "PRIMARY_MISSION_GO_TO_EXTRACTION_POINT";
		case LevelEndModes.RescuePrisoners: return "PRIMARY_MISSION_RESCUE_PRISONERS";
		case LevelEndModes.Bodyguard: return "PRIMARY_MISSION_BODYGUARD";
		case LevelEndModes.DestroyTargets: return "PRIMARY_MISSION_DESTROY_TARGETS";
		default: return "PRIMARY_MISSION_SURVIVE";
		}
	}
}
