/*
 * Tracks, across levels and saves, how many games have passed since each kind of offer and since
 * the last push, plus a set of 16 "specialist shown" flags. EndOfLevel advances all four game
 * counters together, and Reset zeroes them and clears the flags. Save and Load move the five
 * counters through an int array whose slot order both must share. SaveSpecialist and
 * LoadSpecialist carry the flags separately as a bool array. GetCheapestItemPrice reads upgrade
 * levels and shop prices to find the cheapest next upgrade in either currency.
 */
using UnityEngine;

public class BuyNotificator
{
	//Uniform
	private enum NotificationType {Uniform=0,Upgrade=1,Specialist=2};

	private const int uniformCountThreshold = 2;
	private const int uniformSinceThreshold = 4;
	private const int uniformMedalThreshold = 3;
	private const int uniformCPThreshold	= 50000;

	//Specialists
	private const int specialCountThreshold = 4;
	private const int specialSinceThreshold = 5;
	private const int specialCPThreshold	= 50000;
	private const int specialMedalThreshold = 3;

	//Upgrades
	private const int upgradeSinceTreshold = 4;

	//Push
	private const int pushGameTreshold = 3;

	//Globals
	public static int gamesSinceLastSpecial = 0;
	public static int gamesSinceLastUniform = 0;
	public static int gamesSinceLastUpgrade = 0;

	//Push
	static int timesSinceLastPush = 0;

	public static int specialistBoughtInGame = 0;

	/// <summary>
	/// SaveSpecialist returns this array itself rather than a copy, so a caller that changes the
	/// result also changes these flags.
	/// </summary>
	private static bool[] specialistsShown = new bool[16];

	private static PlayerPurchasedStuff.ItemType[] specialistList =
					new PlayerPurchasedStuff.ItemType[]{PlayerPurchasedStuff.ItemType.grenadier , PlayerPurchasedStuff.ItemType.airborne , PlayerPurchasedStuff.ItemType.medic,
					               PlayerPurchasedStuff.ItemType.machineGunner,PlayerPurchasedStuff.ItemType.flamer,PlayerPurchasedStuff.ItemType.deltaForce};

	/* Gamplay scripts related */
	public static void EndOfLevel()
	{
		gamesSinceLastSpecial++;
		gamesSinceLastUniform++;
		gamesSinceLastUpgrade++;
		timesSinceLastPush++;
	}

	//if cp=true, then we need to search for the item with the lowest cp price
	//if we specify cp=false, the we search for the item with the lowest medal price
	public static int GetCheapestItemPrice(bool cp)
	{
		// Sentinel result when no upgrade type is below MAXLEVEL or every candidate price is zero.
		int returnValue = 99999999;

		// Scans enum values 1 through 7 by casting the loop index, so type 0 is never considered.
		for (int i=1; i<8; i++)
		{
			PlayerUpgrades.Type type = (PlayerUpgrades.Type)i;
			int level = PlayerUpgrades.GetLevel(type);

			if (level < PlayerUpgrades.MAXLEVEL)
			{
				int price = 0;

			 	if (cp)
					price = ShopInventory.GetItem(PlayerUpgrades.GetItemBase(type, (level))).GetPrice().cpPrice;
				else
					price = ShopInventory.GetItem(PlayerUpgrades.GetItemBase(type, (level))).GetPrice().medalPrice;

				// Zero prices are skipped; for example, candidate prices 0, 300 and 150 give 150.
				if (price < returnValue && price > 0)
					returnValue = price;
			}
		}

		return returnValue;
	}

	//used for the special ops
	public static void UnlockSpecialists()
	{
		for (int i=0; i<specialistsShown.Length; i++)
		{
			specialistsShown[i] = true;
		}
	}

	/*
	Saving/loading part
	*/
	public static int[] Save()
	{
		// Slot order here must match the indexes read in Load.
		int[] returnValues = new int[5];

		returnValues[0] = gamesSinceLastSpecial;
		returnValues[1] = gamesSinceLastUniform;
		returnValues[2] = gamesSinceLastUpgrade;
		returnValues[3] = timesSinceLastPush;

		returnValues[4] = specialistBoughtInGame;

		return returnValues;
	}

	/// <summary>
	/// Needs at least five entries in Save's order; a shorter array throws IndexOutOfRangeException
	/// before all counters are set.
	/// </summary>
	public static void Load(int[] values)
	{
		gamesSinceLastSpecial 	= values[0];
		gamesSinceLastUniform	= values[1];
		gamesSinceLastUpgrade	= values[2];
		timesSinceLastPush		= values[3];
		specialistBoughtInGame 	= values[4];
	}

	//load specialist parts
	public static bool[] SaveSpecialist()
	{
		return specialistsShown;
	}

	public static void LoadSpecialist(bool[] values)
	{
		// Copies exactly as many entries as the flag array holds (16); a shorter input throws
		// partway, and extra entries are ignored.
		for (int i=0; i<specialistsShown.Length; i++)
		{
			specialistsShown[i] = values[i];
		}
	}

	public static void Reset()
	{
		gamesSinceLastSpecial = 0;
		gamesSinceLastUniform = 0;
		gamesSinceLastUpgrade = 0;
		timesSinceLastPush		= 0;
		specialistBoughtInGame	= 0;

		// Clears the flags in place, so an array already handed out by SaveSpecialist sees the
		// reset too.
		for (int i=0; i<specialistsShown.Length; i++)
		{
			specialistsShown[i] = false;
		}
	}
}
