/*
 * Tracks progress toward each achievement and reports finished ones to Steam. Progress lives in
 * two arrays indexed by AchievementType: a LOCKED/INQUEUE/DONE state and a counter. GetData and
 * SetData flatten both arrays into one int array and read them back. IncreaseAndCheck,
 * CheckAgainstValue and CheckUniformAchievement call SubmitAchievement once a threshold is met.
 * SubmitAchievement queues the achievement, and HandleAchievementsInQueue sets each queued one
 * that has a Steam ID, marking it DONE when StoreStats succeeds. Init must run first, because it
 * builds the ID table this path reads and SubmitAchievement ignores calls made before it.
 */
using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Achievement agent.
/// Handles all included achievements in game.
///  - Tries to submit achievement to steam
///  - Achievement is added to queue and every queued achievement
///    is submitted when steam is available
///  - All achievements are stored locally and submitted to queue
///    only once
///
/// Setup:
///   - Store steam achievement ids in achievementStringID,
///     indexed by AchievementType. Unused slots hold "NOTUSED".
///
/// </summary>
public static class AchievementAgent
{

	/// <summary>
	/// Each value is used directly as an array index. currentNumberCount, maxNumberCount and the
	/// offset of 30 in GetData and SetData all assume exactly these 30 values, numbered 0 to 29.
	/// </summary>
	public enum AchievementType {
		DEATH_FROM_ABOVE = 0,
		DECKED_OUT = 1,
		DIVERSE_TACTICS = 2,
		GRENADIER = 3,
		SPOTTER = 4,
		ROCKETMAN = 5,
		ARE_YOU_TRYING = 6,
		MOBA_MASTER = 7,
		BOOT_CAMP = 8,
		TANK_HUNTER = 9,
		MEDAL_OF_HONOR = 10,
		WATCH_YOUR_STEP = 11,
		WAR_BONDS = 12,
		TAG_COLLECTOR = 13,
		AIR_SUPPORT = 14,
		MOW_EM_DOWN = 15,
		SPEC_OPS = 16,
		INTO_THE_FREY = 17,
		OVER_THE_HILL = 18,
		COMING_HOME = 19,
		GATE_CRASHER = 20,
		CHICKEN_KILLER = 21,
		STRENGTH_IN_NUMBERS = 22,
		BF_TRIAGE = 23,
		LAZARUS = 24,
		UPDATE01ACHIEVEMENT = 25,
		UPDATE02ACHIEVEMENT = 26,
		UPDATE03ACHIEVEMENT = 27,
		UPDATE04ACHIEVEMENT = 28,
		UPDATE05ACHIEVEMENT = 29

	};

	/// <summary>
	/// Stays null until Init fills it. The entry "NOTUSED" marks a type with no Steam achievement.
	/// reportAchievementFinished matches these strings to find the slots it should mark DONE.
	/// </summary>
	private static string[] achievementStringID;
	private enum AchievementSituation
	{
		LOCKED,
		INQUEUE,
		DONE
	}


	/// <summary>
	/// The numeric values 0, 1 and 2 of AchievementSituation are what GetData saves, so reordering
	/// the enum would change how saved data is read. INQUEUE means earned but not yet confirmed
	/// stored on Steam.
	/// </summary>
	private static AchievementSituation[] achievementQueue = new AchievementSituation[Enum.GetValues(typeof(AchievementType)).Length];

	/// <summary>
	/// Holds the progress for each type. For UPDATE01ACHIEVEMENT it holds a bitmask of owned
	/// uniforms instead of a count, as set by CheckUniformAchievement.
	/// </summary>
	private static int[] currentNumberCount = new int[30];

	//change, if needed
	private static readonly int[] maxNumberCount = {
		1,
		1,
		1,
		50,
		50,
		50,
		1,
		10,
		1,
		10,
		100,
		5,
		500000,
		20,
		10,
		50,
		50,
		1,
		1,
		1,
		1,
		100,
		1,
		10,
		10,
		1,
		1,
		1,
		1,
		1
	};


	/// <summary>
	/// Returns 60 ints: states in slots 0 to 29 and counters in slots 30 to 59. For example, the
	/// counter for DECKED_OUT (value 1) lands in slot 31.
	/// </summary>
	public static int[] GetData()
	{
		int[] newData = new int[Enum.GetValues(typeof(AchievementType)).Length*2];

		for(int i = 0; i<Enum.GetValues(typeof(AchievementType)).Length; i++)
		{
			newData[i] = (int)achievementQueue[i];
		}

		for(int i = 0; i<Enum.GetValues(typeof(AchievementType)).Length; i++)
		{
			newData[i + 30] = currentNumberCount[i];
		}
		return newData;
	}


	/// <summary>
	/// Expects at least 60 ints in the layout GetData produces. State values are cast without
	/// checking their range. Init flushes queued entries restored here only if SetData runs before
	/// Init; otherwise they wait for the next submission.
	/// </summary>
	public static void SetData(int[] newData)
	{
		for(int i = 0; i<Enum.GetValues(typeof(AchievementType)).Length; i++)
		{
			achievementQueue[i] = (AchievementSituation)newData[i];
		}

		for(int i = 0; i<Enum.GetValues(typeof(AchievementType)).Length; i++)
		{
			currentNumberCount[i] = newData[i + 30];
		}
	}

	/// <summary>
	/// Clears only the local state and counters. Nothing is changed on Steam.
	/// </summary>
	public static void ResetData(){
		for (int i = 0; i<Enum.GetValues(typeof(AchievementType)).Length; i++) {
			achievementQueue[i] = AchievementSituation.LOCKED;
			currentNumberCount[i] = 0;
		}
	}
	
	
	private static void InitAchievementStringID()
	{
		achievementStringID = new string[Enum.GetValues(typeof(AchievementType)).Length];

		
		achievementStringID[(int)AchievementType.DEATH_FROM_ABOVE] = "DEATH_FROM_ABOVE";
		achievementStringID[(int)AchievementType.DECKED_OUT] = "DECKED_OUT";
		achievementStringID[(int)AchievementType.DIVERSE_TACTICS] = "DIVERSE_TACTICS";
		achievementStringID[(int)AchievementType.GRENADIER] = "NOTUSED";
		achievementStringID[(int)AchievementType.SPOTTER] = "SPOTTER";
		achievementStringID[(int)AchievementType.ROCKETMAN] = "NOTUSED";
		achievementStringID[(int)AchievementType.ARE_YOU_TRYING] = "ARE_YOU_TRYING";
		achievementStringID[(int)AchievementType.MOBA_MASTER] = "NOTUSED";
		achievementStringID[(int)AchievementType.BOOT_CAMP] = "BOOT_CAMP";
		achievementStringID[(int)AchievementType.TANK_HUNTER] = "TANK_HUNTER";
		achievementStringID[(int)AchievementType.MEDAL_OF_HONOR] = "MEDAL_OF_HONOR";
		achievementStringID[(int)AchievementType.WATCH_YOUR_STEP]= "WATCH_YOUR_STEP";
		achievementStringID[(int)AchievementType.WAR_BONDS] = "WAR_BONDS";
		achievementStringID[(int)AchievementType.TAG_COLLECTOR] = "TAG_COLLECTOR";
		achievementStringID[(int)AchievementType.AIR_SUPPORT] = "AIR_SUPPORT";
		achievementStringID[(int)AchievementType.MOW_EM_DOWN] = "MOW_EM_DOWN";
		achievementStringID[(int)AchievementType.SPEC_OPS] = "NOTUSED";
		achievementStringID[(int)AchievementType.INTO_THE_FREY] = "INTO_THE_FREY";
		achievementStringID[(int)AchievementType.OVER_THE_HILL] = "OVER_THE_HILL";
		achievementStringID[(int)AchievementType.COMING_HOME] = "COMING_HOME";
		achievementStringID[(int)AchievementType.GATE_CRASHER] = "GATE_CRASHER";
		achievementStringID[(int)AchievementType.CHICKEN_KILLER] = "CHICKEN_KILLER";
		achievementStringID[(int)AchievementType.STRENGTH_IN_NUMBERS] = "STRENGTH_IN_NUMBERS";
		achievementStringID[(int)AchievementType.BF_TRIAGE] = "NOTUSED";
		achievementStringID[(int)AchievementType.LAZARUS] = "NOTUSED";
		achievementStringID[(int)AchievementType.UPDATE01ACHIEVEMENT] = "SUITER";
		achievementStringID[(int)AchievementType.UPDATE02ACHIEVEMENT] = "NOTUSED";
		achievementStringID[(int)AchievementType.UPDATE03ACHIEVEMENT] = "NOTUSED";
		achievementStringID[(int)AchievementType.UPDATE04ACHIEVEMENT] = "NOTUSED";
		achievementStringID[(int)AchievementType.UPDATE05ACHIEVEMENT] = "NOTUSED";



	}

	/// <summary>
	/// Returns null for "NOTUSED" slots, so HandleAchievementsInQueue skips those types and they
	/// stay INQUEUE.
	/// </summary>
	private static string GetAchievementRelatedStringID(AchievementType achievement)
	{
		int achievementID = (int)achievement;
		if (achievementStringID[achievementID] != "NOTUSED") {
			return achievementStringID[achievementID]; 	
		}
		return null;
	}

	private static bool isInited = false;
	/// <summary>
	/// Repeat calls do nothing. The first call builds the ID table, then immediately tries to
	/// submit anything already INQUEUE, such as entries restored by SetData.
	/// </summary>
	public static void Init()
	{


		if (isInited) {
			return;
		}

        isInited = true;
		InitAchievementStringID();
		playerAuthenticated();
	}

	private static void playerAuthenticated()
	{

	
			HandleAchievementsInQueue();
		

	}

	/// <summary>
	/// Marks every slot whose Steam ID equals identifier. Slots that share the "NOTUSED" ID are
	/// never passed in, because their ID is null.
	/// </summary>
	private static void reportAchievementFinished(string identifier)
	{



		for (int i = 0; i<Enum.GetValues(typeof(AchievementType)).Length; i++) {
			if(achievementStringID[i] == identifier)
			{
				achievementQueue[i] = AchievementSituation.DONE;
			}
		}
	}


	
	private static void HandleAchievementsInQueue()
	{
		// This runs only on INQUEUE entries, and only when Steam is initialized. An entry that
		// fails here keeps INQUEUE and is retried at the next SubmitAchievement or Init.
		for(int i = 0; i<Enum.GetValues(typeof(AchievementType)).Length; i++)
		{
			// steam achievements
			if(achievementQueue[i] == AchievementSituation.INQUEUE && SteamManager.Initialized &&
			   GetAchievementRelatedStringID((AchievementType)i) != null)
			{
				Steamworks.SteamUserStats.SetAchievement(GetAchievementRelatedStringID((AchievementType)i));
				// The achievement becomes DONE only if StoreStats reports success. If it returns
				// false, the entry stays INQUEUE for a later retry.
				if (Steamworks.SteamUserStats.StoreStats())
					reportAchievementFinished(GetAchievementRelatedStringID((AchievementType)i));

			}


		}
		
		

	}


	private static void AddAchievementToQueue(AchievementType achievement)
	{
		int achievementID = (int)achievement;

		achievementQueue[achievementID] = AchievementSituation.INQUEUE;

	}

	/// <summary>
	/// Both INQUEUE and DONE count as submitted, so an achievement enters the queue at most once
	/// until ResetData or SetData clears it.
	/// </summary>
	private static bool IsAlreadySubmitted(AchievementType achievement)
	{
		int achievementID = (int)achievement;

		if (achievementQueue[achievementID] == AchievementSituation.LOCKED) {
			return false;
				}
				return true;

	}

	/// <summary>
	/// Increases count of achievement in queue by 1 and
	/// checks if it is maximum
	/// </summary>
	/// <param name="achievement">Achievement.</param>
	public static void IncreaseAndCheck(AchievementType achievement)
	{
		IncreaseAndCheck(achievement, 1);
	}
	
	
	/// <summary>
	/// Increases count of achievement in queue by given amount and
	/// checks if it is maximum
	
	/// </summary>
	/// <param name="achievement">Achievement.</param>
	/// <param name="increaseAmount">Increase amount.</param>
	public static void IncreaseAndCheck(AchievementType achievement, int increaseAmount)
	{
		// Once the counter reaches its maximum, later calls change nothing. A large step can push
		// the counter past the maximum. For example, GRENADIER (max 50) at 48 plus 5 becomes 53,
		// which submits the achievement and then freezes the counter.
		if (currentNumberCount[(int)achievement] < maxNumberCount[(int)achievement]) {
			currentNumberCount[(int)achievement] += increaseAmount;
			if(currentNumberCount[(int)achievement] >= maxNumberCount[(int)achievement])
			{
				SubmitAchievement(achievement);
			}
		} 
	}


	//----------------------------------------------------------------------//
	//Steam functions
	//--------
	public static void SteamIncreaseAchievement(string tag, int increase)
	{
		// Reads a Steam integer stat, adds to it and stores it back. This is separate from the
		// local counters and queue. Nothing happens if Steam is not initialized or
		// RequestCurrentStats returns false.
		if(SteamManager.Initialized)
		{
			if (Steamworks.SteamUserStats.RequestCurrentStats())
			{
				int statValue;
				Steamworks.SteamUserStats.GetStat(tag, out statValue);
				statValue = statValue + increase;
				Steamworks.SteamUserStats.SetStat(tag, statValue);
				Steamworks.SteamUserStats.StoreStats();
			}
		}

	}



	//----------------------------------------------------------------------//
	//Iron Suiter Achievement
	//--------

	/// <summary>
	/// check achievement for iron suiter
	///
	/// </summary>
	/// <param name="numberOfUniform">Index = number of uniform.</param>
	public static void CheckUniformAchievement(int numberOfUniform)
	{
		// numberOfUniform must be 0 to 31, because the mask is one 32-bit int and BitArray.Set
		// throws outside that range. Example: mask 0b01011 (uniforms 0, 1 and 3) plus uniform 4
		// gives 0b11011, which is four bits and not enough. Adding uniform 2 makes five bits,
		// which submits the achievement. The updated mask is saved back either way.
		int ownedUniformsMask = currentNumberCount[(int)AchievementType.UPDATE01ACHIEVEMENT];
		//convert this number to binary
		BitArray bitsOfUniforms = ToBinary(ownedUniformsMask);
		bitsOfUniforms.Set(numberOfUniform, true);
		if (CountBitArray(bitsOfUniforms) > 4) {
			SubmitAchievement(AchievementType.UPDATE01ACHIEVEMENT);
		}
		currentNumberCount[(int)AchievementType.UPDATE01ACHIEVEMENT] = ToNumeral(bitsOfUniforms);
	}


	private static BitArray ToBinary(int numeral) {
		 // Bit 0 of the BitArray is the lowest bit of numeral.
		 return  new BitArray(new int[]{numeral});
	}
	
	private static int ToNumeral(BitArray binary) {
		int[] result = new int[1];
		// CopyTo packs the 32 bits back into one int in the same bit order, so ToNumeral reverses
		// ToBinary.
		binary.CopyTo(result, 0);
		return result[0];
		}

	private static int CountBitArray(BitArray bitArray)
	{
		int count = 0;
		/* count is incremented by 1 each time bitArray returns true */
		foreach (bool bit in bitArray)
		{
			if (bit == true)
				count++;
		}
		return count;
	}
	
	
	//----------------------------------------------------------------------//
	//Leaderboards
	//--------	
	/// <summary>
	/// Checks the against value for achievements.
	/// </summary>
	/// <param name="achievement">Achievement.</param>
	/// <param name="currentValue">Current value.</param>
	public static void CheckAgainstValue(AchievementType achievement, int currentValue)
	{
		// Compares an absolute value and stores nothing, so each call stands alone. For example,
		// WAR_BONDS submits when currentValue reaches 500000.
		if (currentValue >= maxNumberCount[(int)achievement]) {
			SubmitAchievement(achievement);
		}
	}


	/// <summary>
	/// Submits the achievement once: if it is not yet
	/// in queue or done, it is added to queue and all
	/// achievements in queue get submitted to steam.
	/// </summary>
	/// <param name="achievement">Achievement.</param>
	private static void SubmitAchievement(AchievementType achievement)
	{
		// Calls made before Init are dropped, but the counter that IncreaseAndCheck already raised
		// keeps its new value.
		if (!isInited) {
			return;
		}

		if (IsAlreadySubmitted(achievement)) {
			return;
		}


		AddAchievementToQueue(achievement);
		HandleAchievementsInQueue();
	}

	public static void ShowLeaderboards(int zombieLevelNumber)
	{
	}


}
