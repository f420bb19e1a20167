using UnityEngine;

/// <summary>
/// The end of a mission, on the object tagged LevelEnd (its trigger is the extraction point).
/// It checks the level's primary objectives (PrimaryMissions) and bonus objectives
/// (SecondaryMissions) while the level is on: when every primary one is done the mission is won,
/// when no soldier is left standing it is lost. Either way play stops, the result goes to
/// LevelStatics and the debrief (InGameDebrief, debriefPrefab) comes up over the level
/// debriefLoadTime seconds later: it reads the level's number from its Settings and the level's
/// name for the chapter that follows.
/// </summary>
public class LevelEndCheck : MonoBehaviour
{
	public float debriefLoadTime = 5.0f;
	public Transform debriefPrefab;

	/// <summary>
	/// Seconds to hold out in a Survive mission; the HUD's mission timer counts them down.
	/// </summary>
	public float surviveTime = 180.0f;

	private PrimaryMissions.LevelEndModes[] levelEndModes = new PrimaryMissions.LevelEndModes[0];
	private SecondaryMissions.SecondaryLevelEndModes[] secondaryLevelEndModes = new SecondaryMissions.SecondaryLevelEndModes[0];
	private GameObject[] startSoldiers = new GameObject[0];
	private InGameButtonsNew inGameButtons;
	private bool isLevelEnded = false;
	private bool isSuccess = false;
	private bool isExtractionReached = false;
	private float playTime = 0.0f;

	void Start()
	{
		GameObject settings = GameObject.FindGameObjectWithTag("Settings");
		LevelSettings levelSettings = settings != null ? settings.GetComponent<LevelSettings>() : null;
		if(levelSettings != null && levelSettings.levelNumber >= 0 && levelSettings.levelNumber <= 32)
		{
			levelEndModes = PrimaryMissions.GetLevelPrimaryMissions(levelSettings.levelNumber);
			secondaryLevelEndModes = SecondaryMissions.GetLevelSecondaryMissions(levelSettings.levelNumber);
		}
		startSoldiers = GameObject.FindGameObjectsWithTag("Soldier");
		inGameButtons = FindObjectOfType<InGameButtonsNew>();
	}

	void Update()
	{
		if(isLevelEnded || !LevelStatics.isLevelGameOn)
		{
			return;
		}
		playTime += Time.deltaTime;
		if(inGameButtons != null && System.Array.IndexOf(levelEndModes, PrimaryMissions.LevelEndModes.Survive) >= 0)
		{
			inGameButtons.UpdateMissionTimerTime(Mathf.CeilToInt(Mathf.Max(0.0f, surviveTime - playTime)));
		}

		if(CountLiving("Soldier") == 0)
		{
			EndLevel(false);
			return;
		}
		for(int i = 0; i < levelEndModes.Length; i++)
		{
			if(!IsLevelEndModeCompleted(levelEndModes[i]))
			{
				return;
			}
		}
		if(levelEndModes.Length > 0)
		{
			EndLevel(true);
		}
	}

	/// <summary>
	/// A living soldier entering the trigger reaches the extraction point.
	/// </summary>
	void OnTriggerEnter(Collider other)
	{
		CharacterBase character = other.GetComponent<CharacterBase>();
		if(other.CompareTag("Soldier") && character != null && !character.isDead)
		{
			isExtractionReached = true;
		}
	}

	private void EndLevel(bool success)
	{
		isLevelEnded = true;
		isSuccess = success;
		LevelStatics.isLevelGameOn = false;

		int primaryCount = 0;
		for(int i = 0; i < levelEndModes.Length; i++)
		{
			if(IsLevelEndModeCompleted(levelEndModes[i]))
			{
				primaryCount++;
			}
		}
		int secondaryCount = 0;
		for(int i = 0; i < secondaryLevelEndModes.Length; i++)
		{
			if(IsSecondaryLevelEndModeCompleted(secondaryLevelEndModes[i]))
			{
				secondaryCount++;
			}
		}
		LevelStatics.SetLevelEnd(success, primaryCount, secondaryCount);
		Invoke("LoadDebrief", debriefLoadTime);
	}

	private void LoadDebrief()
	{
		Instantiate(debriefPrefab);
	}

	public bool IsLevelEnded()
	{
		return isLevelEnded;
	}

	public bool IsLevelEndModeCompleted(PrimaryMissions.LevelEndModes mode)
	{
		switch(mode)
		{
		case PrimaryMissions.LevelEndModes.KillAllEnemies:
			return CountLiving("Enemy") == 0 && CountLiving("EnemyGuard") == 0;
		case PrimaryMissions.LevelEndModes.GoToExtractionPoint:
			return isExtractionReached;
		case PrimaryMissions.LevelEndModes.RescuePrisoners:
			return AreCiviliansSafe(false);
		case PrimaryMissions.LevelEndModes.Bodyguard:
			return AreCiviliansSafe(true) && isExtractionReached;
		case PrimaryMissions.LevelEndModes.DestroyTargets:
			return CountLiving("Destroy") == 0;
		case PrimaryMissions.LevelEndModes.Survive:
			return playTime >= surviveTime;
		}
		return false;
	}

	public bool IsSecondaryLevelEndModeCompleted(SecondaryMissions.SecondaryLevelEndModes mode)
	{
		switch(mode)
		{
		case SecondaryMissions.SecondaryLevelEndModes.Normal:
			return isLevelEnded && isSuccess;
		case SecondaryMissions.SecondaryLevelEndModes.NoCasualties:
			for(int i = 0; i < startSoldiers.Length; i++)
			{
				if(startSoldiers[i] == null || startSoldiers[i].GetComponent<CharacterBase>().isDead)
				{
					return false;
				}
			}
			return true;
		case SecondaryMissions.SecondaryLevelEndModes.KillAllEnemies:
			return IsLevelEndModeCompleted(PrimaryMissions.LevelEndModes.KillAllEnemies);
		case SecondaryMissions.SecondaryLevelEndModes.CollectAll:
			return GameObject.FindGameObjectsWithTag("Collectable").Length == 0;
		}
		return false;
	}

	/// <summary>
	/// The objects with the tag that still stand: living characters, or things with hit points
	/// left.
	/// </summary>
	private static int CountLiving(string tag)
	{
		int count = 0;
		foreach(GameObject go in GameObject.FindGameObjectsWithTag(tag))
		{
			CharacterBase character = go.GetComponent<CharacterBase>();
			Health health = go.GetComponent<Health>();
			if((character != null && !character.isDead) || (character == null && health != null && health.hitPoints > 0.0f))
			{
				count++;
			}
		}
		return count;
	}

	/// <summary>
	/// Every civilian is alive; prisoners (not isGuarded) must also have been freed (triggered).
	/// </summary>
	private static bool AreCiviliansSafe(bool isGuarded)
	{
		foreach(CharacterCivilian civilian in FindObjectsOfType<CharacterCivilian>())
		{
			if(civilian.isDead || (!isGuarded && !civilian.isCivilianTriggerd))
			{
				return false;
			}
		}
		return true;
	}
}
