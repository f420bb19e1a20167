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
	/// True while the mission is played: set when the level starts (SetScripts), cleared when it
	/// ends. The squad takes orders and the units fight only while it is set.
	/// </summary>
	public static bool isLevelGameOn = false;

	/// <summary>
	/// The camera the level is seen through; CameraFollowTarget sets it at Awake.
	/// </summary>
	public static Camera myMainCamera;

	/// <summary>
	/// The result of the mission that ended, for the debrief: won or not, and how many primary and
	/// bonus objectives were done.
	/// </summary>
	public static bool isMissionPlayedSuccessfully = false;
	private static int successfulPrimaryMissionCount = 0;
	private static int successfulSecondaryMissionCount = 0;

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

	public static int GetLevelStars()
	{
		return levelStars;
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

	public static SoldierStorage.SoldierRanks[] GetSoldierRanksInLevelStart()
	{
		return soldierRanksInLevelStart;
	}

	/// <summary>
	/// The level begins (LevelStart calls this): play is on, with a fresh result, and the main
	/// camera is taken if the level's camera has not given it yet.
	/// </summary>
	public static void SetScripts()
	{
		if(myMainCamera == null)
		{
			myMainCamera = Camera.main;
		}
		isLevelStarted = true;
		isLevelGameOn = true;
		SetLevelEnd(false, 0, 0);
	}

	/// <summary>
	/// Records how the mission ended (LevelEndCheck calls this).
	/// </summary>
	public static void SetLevelEnd(bool success, int primaryCount, int secondaryCount)
	{
		isMissionPlayedSuccessfully = success;
		successfulPrimaryMissionCount = primaryCount;
		successfulSecondaryMissionCount = secondaryCount;
	}

	public static int GetSuccessfulPrimaryMissionCount()
	{
		return successfulPrimaryMissionCount;
	}

	public static int GetSuccessfulSecondaryMissionCount()
	{
		return successfulSecondaryMissionCount;
	}

	/// <summary>
	/// Command points won during the level go to the player's, and the amount shows at the place
	/// in the level where they were won, raised by yIncrement.
	/// </summary>
	public static void AddCommandPoints(int amount, Vector3 position, float yIncrement, CommandPoints.CommandPointsType type)
	{
		CommandPoints.AddCommandPoints(amount);
		NotificationManagerNew.AddNotificationMessageToQueue("sametime", new NotificationMessage("+" + Functions.GetSpaceToCPAmount(amount.ToString()),
			GameSettings.notificationCollectableVisibleTime, position + Vector3.up * yIncrement, false, string.Empty));
	}

	/// <summary>
	/// Clears what a played mission left behind, for the next one; the stars chosen on the map and
	/// the result of the last mission stay.
	/// </summary>
	public static void ResetLevelStatics()
	{
		isLevelStarted = false;
		isLevelGameOn = false;
	}
}
