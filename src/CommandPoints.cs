using UnityEngine;

/// <summary>
/// The player's command points, the currency earned in missions and spent in the shops. What
/// changes while the boot camp scene is loaded is counted apart, so the tutorial can give it back.
/// </summary>
public static class CommandPoints
{
	/// <summary>
	/// What the points are paid for; GameSettings.GetCommandPointsValue gives the amount of each.
	/// </summary>
	public enum CommandPointsType
	{
		PrimaryMission,
		SecondaryMission,
		BootCamp
	}

	private static int commandPoints = 0;
	private static int bootCampCommandPoints = 0;

	public static int GetCommandPoints()
	{
		return commandPoints;
	}

	public static void AddCommandPoints(int amount)
	{
		commandPoints += amount;
		if (IsInBootCamp())
		{
			bootCampCommandPoints += amount;
		}
	}

	/// <summary>
	/// Callers check the balance first; the balance itself is not limited here.
	/// </summary>
	public static void ReduceCommandPoints(int amount)
	{
		AddCommandPoints(-amount);
	}

	/// <summary>
	/// Takes back what the boot camp session earned (less what it spent), so the balance is the
	/// one the player had before the tutorial.
	/// </summary>
	public static void ResetBootCampCommandPoints()
	{
		commandPoints -= bootCampCommandPoints;
		bootCampCommandPoints = 0;
	}

	/// <summary>
	/// Sets the balance, as loaded or reset by SaveSystem.
	/// </summary>
	public static void SetCommandPoints(int amount)
	{
		commandPoints = amount;
		bootCampCommandPoints = 0;
	}

	private static bool IsInBootCamp()
	{
		return Application.loadedLevelName == GameSettings.bootCampSceneName;
	}
}
