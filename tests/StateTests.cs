using UnityEngine;
using Xunit;

/// <summary>
/// Shared state, economy and saving, through the game's own classes.
/// </summary>
[Collection("engine")]
public class StateTests
{
    private static void NewGame()
    {
        Host.Reset();
        SaveSystem.Reset();
        SaveSystem.ResetSoldiers();
    }

    [Fact]
    public void BuyingTakesThePriceAndAddsTheItem()
    {
        NewGame();
        CommandPoints.SetCommandPoints(5000);
        int price = ShopInventory.GetItem(ItemBase.ItemName.Grenade).GetPrice().cpPrice;

        // buyItem only checks and charges the points; BuyItem is what adds the item, so the
        // inventory count of 1 needs both calls.
        Assert.True(UseCommandPoints.buyItem(ItemBase.ItemName.Grenade, false));
        ShopInventory.BuyItem(ItemBase.ItemName.Grenade);
        Assert.Equal(5000 - price, CommandPoints.GetCommandPoints());
        Assert.Equal(1, PlayerInventory.GetAmount(ItemBase.ItemName.Grenade));

        // One point below the price is refused, and the balance is left untouched.
        CommandPoints.SetCommandPoints(price - 1);
        Assert.False(UseCommandPoints.buyItem(ItemBase.ItemName.Grenade, false));
        Assert.Equal(price - 1, CommandPoints.GetCommandPoints());
    }

    [Fact]
    public void StarsMergeAndTheBackStackReturnsToThePushedScene()
    {
        NewGame();
        MenuProperties.SetLevelStars(3, 2);
        MenuProperties.SetLevelStars(3, 1);
        // Writing 2 and then 1 keeps 2. After 5 and then 4 the stored value is 6, so a write is
        // not simply a replacement of the stored value.
        Assert.Equal(2, MenuProperties.GetLevelStars(3));
        MenuProperties.SetLevelStars(3, 5);
        MenuProperties.SetLevelStars(3, 4);
        Assert.Equal(6, MenuProperties.GetLevelStars(3));

        Application.LoadLevel("MainMenuNew");
        // The pushed scene is MainMenuNew. The loader object is created and tagged before popMenu
        // runs, and two frames later that scene is loaded again.
        MenuProperties.pushMenu();
        Application.LoadLevel("Options");
        GameObject loader = new GameObject("LevelLoader", typeof(LevelLoad));
        loader.tag = "LevelLoader";
        MenuProperties.popMenu(-5f);
        Host.Frames(2);
        Assert.Equal("MainMenuNew", Application.loadedLevelName);
    }

    [Fact]
    public void AnAchievementReachingItsGoalIsReportedToSteamOnce()
    {
        NewGame();
        GameObject steam = new GameObject("Steam", typeof(SteamManager));
        SaveSystem.Load();
        bool achieved;
        // Nine increments leave TANK_HUNTER unreported, and the tenth reports it.
        for (int i = 0; i < 9; i++)
        {
            AchievementAgent.IncreaseAndCheck(AchievementAgent.AchievementType.TANK_HUNTER);
        }
        Steamworks.SteamUserStats.GetAchievement("TANK_HUNTER", out achieved);
        Assert.False(achieved);
        AchievementAgent.IncreaseAndCheck(AchievementAgent.AchievementType.TANK_HUNTER);
        Steamworks.SteamUserStats.GetAchievement("TANK_HUNTER", out achieved);
        Assert.True(achieved);

        // A fresh service: the next submission sends only the new achievement.
        Object.DestroyImmediate(steam);
        new GameObject("Steam", typeof(SteamManager));
        AchievementAgent.IncreaseAndCheck(AchievementAgent.AchievementType.BOOT_CAMP);
        Steamworks.SteamUserStats.GetAchievement("BOOT_CAMP", out achieved);
        Assert.True(achieved);
        Steamworks.SteamUserStats.GetAchievement("TANK_HUNTER", out achieved);
        Assert.False(achieved);
    }

    [Fact]
    public void RemindersCountGamesAndFindTheCheapestUpgrade()
    {
        NewGame();
        BuyNotificator.EndOfLevel();
        BuyNotificator.EndOfLevel();
        // Two ended levels show up as 2 in the second slot of the saved data.
        Assert.Equal(2, BuyNotificator.Save()[1]);

        Assert.Equal(20000, BuyNotificator.GetCheapestItemPrice(true));
        AvaibleItemsCounter counter = new AvaibleItemsCounter();
        // At zero points nothing is counted as affordable; at 10,000,000 points the upgrade count
        // is 7.
        Assert.Equal(0, counter.CalculateUniforms() + counter.CalculateUpgrades() + counter.CalculateSpecialists());
        CommandPoints.SetCommandPoints(10000000);
        Assert.Equal(7, counter.CalculateUpgrades());
        CommandPoints.SetCommandPoints(0);
        PlayerInventory.IncreaseAmountByOne(ItemBase.ItemName.Boots1);
        PlayerInventory.IncreaseAmountByOne(ItemBase.ItemName.Scope1);
        // Once Boots1 and Scope1 are owned, the cheapest remaining upgrade rises from 20000 to
        // 40000.
        Assert.Equal(40000, BuyNotificator.GetCheapestItemPrice(true));
    }

    [Fact]
    public void ProgressSavedComesBackAndAResetWipesIt()
    {
        NewGame();
        string file = System.IO.Path.GetTempFileName();
        Host.playerPrefsFile = file;
        CommandPoints.SetCommandPoints(12345);
        DogTags.SetDogTags(7);
        PlayerInventory.IncreaseAmountByOne(ItemBase.ItemName.Uniform05);
        ShopInventory.BuyItem(ItemBase.ItemName.Armor1);
        Uniforms.SetUniform(4);
        PlayerPurchasedStuff.AddItem(PlayerPurchasedStuff.ItemType.medic);
        MenuProperties.SetLevelStars(2, 3);
        MenuProperties.campaignProgress = 5;
        AchievementAgent.IncreaseAndCheck(AchievementAgent.AchievementType.TANK_HUNTER);
        SoldierStorage.SoldierData soldier = new SoldierStorage.SoldierData();
        soldier.id = 1;
        soldier.name = NamePool.getName(0);
        soldier.xp = 350;
        SoldierStorage.SetDataValuesRelatedToRank(ref soldier);
        SoldierStorage.activeSoldiers = new SoldierStorage.SoldierData[] { soldier };
        SoldierStorage.MoveActiveSoldiersToLiving();
        // The achievement data is captured before saving, so it can be compared whole after the
        // reload.
        int[] achievements = AchievementAgent.GetData();
        SaveSystem.Save();
        SaveSystem.SaveSoldiers();

        CommandPoints.SetCommandPoints(0);
        PlayerInventory.SetItems(new ItemBase[0]);
        Uniforms.SetUniform(0);
        PlayerPurchasedStuff.Reset();
        MenuProperties.Reset();
        AchievementAgent.ResetData();
        SoldierStorage.Reset();
        // The player prefs file is set again after Host.Reset, so the reload reads the same
        // temporary file.
        Host.Reset();
        Host.playerPrefsFile = file;
        MenuProperties.mainMenuLoaded = false;
        // The main screen is created with mainMenuLoaded cleared, and every assertion that follows
        // expects the saved values back, so creating it is what loads them.
        new GameObject("MainScreen", typeof(MainScreenLogic)).GetComponent<MainScreenLogic>().twoDeeElements = new GameObject("2D").transform;

        Assert.Equal(12345, CommandPoints.GetCommandPoints());
        Assert.Equal(7, DogTags.GetDogTags());
        Assert.True(PlayerInventory.DoesPlayerHave(ItemBase.ItemName.Uniform05));
        // Owning Uniform05 also counts as having bought it.
        Assert.True(ShopInventory.IsItemBought(ItemBase.ItemName.Uniform05));
        Assert.Equal(4, Uniforms.GetUniform());
        Assert.Equal(1, PlayerPurchasedStuff.GetItemCount(PlayerPurchasedStuff.ItemType.medic));
        Assert.Equal(3, MenuProperties.GetLevelStars(2));
        Assert.Equal(5, MenuProperties.campaignProgress);
        Assert.Equal(achievements, AchievementAgent.GetData());
        Assert.Equal(soldier, SoldierStorage.GetLivingSoldier());

        // The reset screen's Yes wipes and saves, then goes back.
        MenuProperties.pushMenu("MainMenuNew");
        new GameObject("Reset", typeof(MenuReset));
        Host.ClickGUIButton("Yes");
        Host.Frames(2);
        // Loading after Yes shows that the wipe was saved, not only applied in memory. The scene
        // is back at MainMenuNew, and Armor1 can be bought again.
        SaveSystem.Load();
        Assert.Equal(0, CommandPoints.GetCommandPoints());
        Assert.Equal(0, MenuProperties.campaignProgress);
        Assert.Equal(0, SoldierStorage.GetLivingSoldierCount());
        Assert.Equal("MainMenuNew", Application.loadedLevelName);
        Assert.True(ShopInventory.IsItemBuyable(ItemBase.ItemName.Armor1));
        Assert.Null(Host.lastException);
        System.IO.File.Delete(file);
    }

    [Fact]
    public void AViewedItemLosesItsNewBadge()
    {
        NewGame();
        GameObject visual = new GameObject("Badge");
        visual.SetActive(false);
        NewBadge badge = new GameObject("Button").AddComponent<NewBadge>();
        badge.name = ItemBase.ItemName.GatlingGunnerSoldier;
        badge.visualObject = visual;
        // After NewGame the item has not been viewed, so one frame shows the hidden badge.
        Host.Frames(1);
        Assert.True(visual.activeSelf);

        // Removing the item counts as viewing it, and the badge hides on the next frame.
        NewButtonAgent.RemoveItem(ItemBase.ItemName.GatlingGunnerSoldier);
        Host.Frames(1);
        Assert.False(visual.activeSelf);
    }

    [Fact]
    public void RankPoolGivesTheRankWordsOfTheLanguageFile()
    {
        // The rank words come from the English language file, loaded before RankPool.init. xp 1000
        // maps to the rank that reads "Lieutenant".
        TextManager.LoadLanguage(LanguageDetect.englishFile);
        RankPool.init();
        Assert.Equal("Rookie", RankPool.getRank(0));
        Assert.Equal("Lieutenant", RankPool.getRank((int)SoldierStorage.GetRank(1000)));
    }

    [Fact]
    public void FaceIdsKeptForASingleMissionComeBackOnce()
    {
        // The array elements start from default values, and only faceId is set on each.
        SoldierStorage.SoldierData[] squad = new SoldierStorage.SoldierData[2];
        squad[0].faceId = 3;
        squad[1].faceId = 5;
        SingleMissionFaceIds.SaveSingleMissionFaceIds(squad);
        int[] ids = SingleMissionFaceIds.GetSingleMissionFaceIds();
        Assert.Equal(new[] { 3, 5 }, new[] { ids[0], ids[1] });
        // The saved ids come back in order, and a second read returns null, so they are handed out
        // only once.
        Assert.Null(SingleMissionFaceIds.GetSingleMissionFaceIds());
    }
}
