/*
 * Keeps the player's progress in PlayerPrefs as text, with one key per part: integers for the
 * currencies and uniform, "Name:amount" pairs for the inventory, and comma lists of numbers or 1/0
 * flags for each array. Save writes the progress, while SaveSoldiers and SaveSettings write their
 * own parts, and each ends with PlayerPrefs.Save so the values are stored at once. Load reads the
 * same keys through the same helpers, so every list must keep the order Save writes it in. Reset
 * and ResetSoldiers wipe the state in memory and then save it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Saves the player's progress through PlayerPrefs and loads it back: currencies, inventory,
/// hired specialists, uniform, campaign progress and stars, combat quotes found, NEW-item lists, purchase reminders,
/// achievement data, and (apart) the soldiers and the settings. Load is run when the game starts.
/// </summary>
public static class SaveSystem
{
	/// <summary>
	/// These names are the keys that existing saves are stored under, so renaming one means Load no
	/// longer finds the saved value.
	/// </summary>
	private const string commandPointsKey = "CommandPoints";
	private const string dogTagsKey = "DogTags";
	private const string inventoryKey = "Inventory";
	private const string purchasedKey = "PurchasedStuff";
	private const string uniformKey = "Uniform";
	private const string campaignKey = "Campaign";
	private const string levelStarsKey = "LevelStars";
	private const string firstTimeBonusKey = "FirstTimeBonus";
	private const string unlockAnimationsKey = "UnlockAnimations";
	private const string chapterIntrosKey = "ChapterIntros";
	private const string newItemsKey = "NewItems";
	private const string viewedItemsKey = "ViewedItems";
	private const string buyNotificatorKey = "BuyNotificator";
	private const string specialistsShownKey = "SpecialistsShown";
	private const string achievementsKey = "Achievements";
	private const string soldiersKey = "Soldiers";
	private const string combatQuotesKey = "CombatQuotes";
	private const string musicVolumeKey = "MusicVolume";
	private const string effectVolumeKey = "EffectVolume";

	/// <summary>
	/// Writes the progress (all but the soldiers) to PlayerPrefs.
	/// </summary>
	public static void Save()
	{
		PlayerPrefs.SetInt(commandPointsKey, CommandPoints.GetCommandPoints());
		PlayerPrefs.SetInt(dogTagsKey, DogTags.GetDogTags());

		List<string> items = new List<string>();
		// GetItems lists every item, including those at zero, but only the held ones are written;
		// an item held twice becomes its enum name, a colon and 2.
		foreach (ItemBase item in PlayerInventory.GetItems())
		{
			if (item.GetAmount() > 0)
			{
				items.Add(item.GetItemName() + ":" + item.GetAmount().ToString(CultureInfo.InvariantCulture));
			}
		}
		PlayerPrefs.SetString(inventoryKey, string.Join(",", items.ToArray()));

		PlayerPrefs.SetString(purchasedKey, ToText(PlayerPurchasedStuff.Save()));
		PlayerPrefs.SetInt(uniformKey, Uniforms.GetUniform());

		// Ten campaign values in a fixed order, with flags as 1 or 0; Load reads them back by
		// index 0 to 9, so a new value has to go at the end in both places.
		PlayerPrefs.SetString(campaignKey, ToText(new int[] {
			MenuProperties.nextLevel, MenuProperties.campaignProgress, MenuProperties.replayCounter,
			MenuProperties.isTutorialAccomplished ? 1 : 0, MenuProperties.lastDifficultSelection,
			MenuProperties.levelSuccessForRating, MenuProperties.isRatingDone ? 1 : 0,
			MenuProperties.isOutroShown ? 1 : 0, MenuProperties.freeMoneyCounter,
			MenuProperties.isHQButtonPressedAfterBlink ? 1 : 0 }));
		PlayerPrefs.SetString(levelStarsKey, ToText(MenuProperties.SaveLevelStars()));
		PlayerPrefs.SetString(firstTimeBonusKey, ToText(MenuProperties.SaveFirstTimeBonusCollected()));
		PlayerPrefs.SetString(unlockAnimationsKey, ToText(MenuProperties.SaveShownUnlockAnimations()));
		PlayerPrefs.SetString(chapterIntrosKey, ToText(MenuProperties.isChapterIntroShown));
		PlayerPrefs.SetString(combatQuotesKey, ToText(MurphyCombatQuotes.Save()));

		PlayerPrefs.SetString(newItemsKey, ToText(MenuProperties.isItemNew));
		List<string> viewed = new List<string>();
		foreach (ItemBase.ItemName name in NewButtonAgent.GetShowedItemsArray())
		{
			viewed.Add(name.ToString());
		}
		PlayerPrefs.SetString(viewedItemsKey, string.Join(",", viewed.ToArray()));

		PlayerPrefs.SetString(buyNotificatorKey, ToText(BuyNotificator.Save()));
		PlayerPrefs.SetString(specialistsShownKey, ToText(BuyNotificator.SaveSpecialist()));
		PlayerPrefs.SetString(achievementsKey, ToText(AchievementAgent.GetData()));

		PlayerPrefs.Save();
	}

	/// <summary>
	/// Writes the soldiers to PlayerPrefs.
	/// </summary>
	public static void SaveSoldiers()
	{
		PlayerPrefs.SetString(soldiersKey, SoldierStorage.Save());
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Writes the settings: the music and effect volumes.
	/// </summary>
	public static void SaveSettings()
	{
		PlayerPrefs.SetFloat(musicVolumeKey, GameSettings.audioMusicVolume);
		PlayerPrefs.SetFloat(effectVolumeKey, GameSettings.audioEffectVolume);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Reads back what Save, SaveSoldiers and SaveSettings wrote (what was never saved keeps its
	/// starting value), brings the shop in line with what the player owns, and starts the achievements,
	/// which sends Steam any that still wait.
	/// </summary>
	public static void Load()
	{
		// A key that was never written reads as 0 here.
		CommandPoints.SetCommandPoints(PlayerPrefs.GetInt(commandPointsKey));
		DogTags.SetDogTags(PlayerPrefs.GetInt(dogTagsKey));
		// The current volume is passed as the default, so a volume that was never saved keeps its
		// starting value.
		GameSettings.audioMusicVolume = PlayerPrefs.GetFloat(musicVolumeKey, GameSettings.audioMusicVolume);
		GameSettings.audioEffectVolume = PlayerPrefs.GetFloat(effectVolumeKey, GameSettings.audioEffectVolume);

		List<ItemBase> items = new List<ItemBase>();
		foreach (string entry in Split(PlayerPrefs.GetString(inventoryKey)))
		{
			string[] pair = entry.Split(':');
			// Items are stored by enum name, and Enum.Parse throws on a name the enum no longer
			// has, so renaming an ItemName member stops saves that hold it from loading.
			items.Add(new ItemBase((ItemBase.ItemName)Enum.Parse(typeof(ItemBase.ItemName), pair[0]), int.Parse(pair[1], CultureInfo.InvariantCulture)));
		}
		PlayerInventory.SetItems(items.ToArray());
		// The shop is updated only after the inventory has been replaced, and from the full list
		// of items, so it matches what was just loaded.
		ShopInventory.UpdateViaPlayerInventory(PlayerInventory.GetItems());

		PlayerPurchasedStuff.Load(ToInts(PlayerPrefs.GetString(purchasedKey)));
		Uniforms.SetUniform(PlayerPrefs.GetInt(uniformKey));

		// Every Save writes the campaign key, so if it is missing no progress was ever saved, and
		// all the campaign and menu state below keeps its starting values.
		if (PlayerPrefs.HasKey(campaignKey))
		{
			int[] campaign = ToInts(PlayerPrefs.GetString(campaignKey));
			MenuProperties.nextLevel = campaign[0];
			MenuProperties.campaignProgress = campaign[1];
			MenuProperties.replayCounter = campaign[2];
			MenuProperties.isTutorialAccomplished = campaign[3] == 1;
			MenuProperties.lastDifficultSelection = campaign[4];
			MenuProperties.levelSuccessForRating = campaign[5];
			MenuProperties.isRatingDone = campaign[6] == 1;
			MenuProperties.isOutroShown = campaign[7] == 1;
			MenuProperties.freeMoneyCounter = campaign[8];
			MenuProperties.isHQButtonPressedAfterBlink = campaign[9] == 1;
			MenuProperties.LoadLevelStars(ToInts(PlayerPrefs.GetString(levelStarsKey)));
			MenuProperties.LoadFirstTimeBonusCollected(ToBools(PlayerPrefs.GetString(firstTimeBonusKey)));
			MenuProperties.LoadShownUnlockAnimations(ToBools(PlayerPrefs.GetString(unlockAnimationsKey)));
			// The saved flags overwrite the array from index 0; any entries past the saved count
			// keep their values.
			ToBools(PlayerPrefs.GetString(chapterIntrosKey)).CopyTo(MenuProperties.isChapterIntroShown, 0);
			MurphyCombatQuotes.Load(ToBools(PlayerPrefs.GetString(combatQuotesKey)));
			ToBools(PlayerPrefs.GetString(newItemsKey)).CopyTo(MenuProperties.isItemNew, 0);
			BuyNotificator.Load(ToInts(PlayerPrefs.GetString(buyNotificatorKey)));
			BuyNotificator.LoadSpecialist(ToBools(PlayerPrefs.GetString(specialistsShownKey)));
			AchievementAgent.SetData(ToInts(PlayerPrefs.GetString(achievementsKey)));
		}

		// Init runs before the viewed list is handed over, the same order Reset uses.
		NewButtonAgent.Init();
		List<ItemBase.ItemName> viewed = new List<ItemBase.ItemName>();
		foreach (string name in Split(PlayerPrefs.GetString(viewedItemsKey)))
		{
			viewed.Add((ItemBase.ItemName)Enum.Parse(typeof(ItemBase.ItemName), name));
		}
		NewButtonAgent.SetShowedItemsViaArray(viewed.ToArray());

		SoldierStorage.Load(PlayerPrefs.GetString(soldiersKey));

		// This runs last, after SetData above, so the achievements start from the saved data.
		AchievementAgent.Init();
	}

	/// <summary>
	/// Wipes the progress (all but the soldiers) back to a new game's and saves that.
	/// </summary>
	public static void Reset()
	{
		CommandPoints.SetCommandPoints(0);
		DogTags.SetDogTags(0);
		// An empty array clears the inventory, and each shop item then goes back to its starting
		// amount.
		PlayerInventory.SetItems(new ItemBase[0]);
		foreach (ShopItem item in ShopInventory.GetAllItems())
		{
			item.SetAmountToStart();
		}
		PlayerPurchasedStuff.Reset();
		Uniforms.SetUniform(0);
		MenuProperties.Reset();
		MurphyCombatQuotes.Load(new bool[0]);
		NewButtonAgent.Init();
		NewButtonAgent.SetShowedItemsViaArray(new ItemBase.ItemName[0]);
		BuyNotificator.Reset();
		AchievementAgent.ResetData();
		// The wiped state is saved, and the soldiers' key is left as it was.
		Save();
	}

	/// <summary>
	/// Dismisses every soldier and saves that.
	/// </summary>
	public static void ResetSoldiers()
	{
		SoldierStorage.Reset();
		SaveSoldiers();
	}

	private static string ToText(int[] values)
	{
		// InvariantCulture keeps the digits independent of the device's regional settings; for
		// example, {3,0,12} becomes "3,0,12".
		return string.Join(",", Array.ConvertAll(values, v => v.ToString(CultureInfo.InvariantCulture)));
	}

	private static string ToText(bool[] values)
	{
		// For example, {true,false} becomes "1,0".
		return string.Join(",", Array.ConvertAll(values, v => v ? "1" : "0"));
	}

	private static string[] Split(string text)
	{
		// Empty entries are dropped, so an empty string gives no entries instead of one empty
		// entry, and ToInts and ToBools then return empty arrays.
		return text.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
	}

	private static int[] ToInts(string text)
	{
		return Array.ConvertAll(Split(text), s => int.Parse(s, CultureInfo.InvariantCulture));
	}

	private static bool[] ToBools(string text)
	{
		// Any entry other than "1" reads as false.
		return Array.ConvertAll(Split(text), s => s == "1");
	}
}
