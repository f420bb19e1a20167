/*
 * Drives the squad screen through its menu scene: each test builds the scene with a given number
 * of command points, clicks through to a panel, and then checks the points, purchases, saved data
 * or gamepad focus that result. Squad is the shared entry point, Find and Text read back from what
 * the panels spawn, and the panels are left to run for a set number of seconds before anything is
 * checked.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The squad screen's panels: hiring a specialist, buying upgrades, and the gamepad
/// focus while a panel is open, in the menu scene of MenuTests.
/// </summary>
[Collection("engine")]
public class SquadTests
{
    static MenuScene Squad(int commandPoints)
    {
        // Command points are set before the two frames run, so the value is already in place while
        // they run. The forward click then gets one more frame before the scene is handed to the
        // test.
        MenuScene s = MenuTests.BuildMenu(5, 5);
        CommandPoints.SetCommandPoints(commandPoints);
        Host.Frames(2);
        s.forward.Click();
        Host.Frame();
        return s;
    }

    static UIButton Find(string path)
    {
        // The text before the first '/' names a root object, and the rest is a child path under
        // it. For example, "SpecialistsPrefab(Clone)/Logic/medic" finds the root
        // "SpecialistsPrefab(Clone)" and then "Logic/medic". With no '/', IndexOf returns -1, so
        // Substring(0) searches for the whole string as a child.
        return GameObject.Find(path.Split('/')[0]).transform.Find(path.Substring(path.IndexOf('/') + 1)).GetComponent<UIButton>();
    }

    static string Text(Transform t)
    {
        return t.GetComponent<SpriteText>().Text;
    }

    [Fact]
    public void SpecialistTileHiresForCommandPointsOrIsRefusedAndViewingClearsTheNewBadge()
    {
        MenuScene s = Squad(20000);
        NewBadge badge = MenuTests.Add<NewBadge>("New", s.squad.SpecialistButton.transform);
        badge.category = ItemBase.ItemCategory.Specialist;
        badge.visualObject = MenuTests.Go("Badge", badge.transform);
        // The badge gets a frame to update, and it shows because the specialist category has not
        // been viewed yet.
        Host.Frame();
        Assert.True(badge.visualObject.activeSelf);

        Assert.True(s.squad.SpecialistButton.Click());
        Host.Seconds(0.5f);
        UIButton medic = Find("SpecialistsPrefab(Clone)/Logic/medic");
        // At 20000 points the hire is refused: a popup appears, and neither the points nor the
        // medic count change.
        Assert.True(medic.Click());
        Assert.NotNull(GameObject.Find("PopupNew(Clone)"));
        Assert.Equal(20000, CommandPoints.GetCommandPoints());
        Assert.Equal(0, PlayerPurchasedStuff.GetItemCount(PlayerPurchasedStuff.ItemType.medic));

        CommandPoints.SetCommandPoints(100000);
        Assert.True(medic.Click());
        Host.Seconds(1.5f);
        Assert.Null(GameObject.Find("SpecialistsPrefab(Clone)"));
        // A successful hire closes the panel within 1.5 seconds, leaves slot 3 with two children
        // and hides the badge.
        Assert.Equal(2, s.slots[3].childCount);
        Assert.False(badge.visualObject.activeSelf);
        // Clearing the in-memory purchases and loading again proves that the hire and its
        // 28000-point cost were saved, not only held in memory.
        PlayerPurchasedStuff.Reset();
        SaveSystem.Load();
        Assert.Equal(1, PlayerPurchasedStuff.GetItemCount(PlayerPurchasedStuff.ItemType.medic));
        Assert.Equal(100000 - 28000, CommandPoints.GetCommandPoints());
        Assert.Contains(ItemBase.ItemName.GatlingGunnerSoldier, NewButtonAgent.viewedList);
        Assert.Null(Host.lastException);
    }

    [Fact]
    public void UpgradeLinesShowTheirNextTierAndBuyBuysThePickedLineOrIsRefused()
    {
        MenuScene s = Squad(70000);
        Assert.True(MenuTests.Button("Upgrades", s.squad.twoDeeElements, s.squad, "GunButton").Click());
        Host.Seconds(0.5f);
        Transform logic = GameObject.Find("UpgradePrefab(Clone)").transform.Find("Logic");
        Assert.Equal("1/5", Text(logic.Find("Barrel/Tier")));
        // The price label is compared with the same formatting call applied to "40000", so the
        // check does not depend on how the number is written.
        Assert.Equal(Functions.GetSpaceToCPAmount("40000"), Text(logic.Find("Barrel/Price")));

        Assert.True(logic.Find("Barrel").GetComponent<UIButton>().Click());
        Assert.True(logic.Find("BuyButton").GetComponent<UIButton>().Click());
        Assert.Equal(1, PlayerUpgrades.GetLevel(PlayerUpgrades.Type.Barrel));
        // Picking the Barrel line and buying takes 70000 down to 30000, raises the level to 1,
        // moves the tier label to "2/5" and writes "Barrel1:1" into the saved inventory.
        Assert.Equal(30000, CommandPoints.GetCommandPoints());
        Assert.Equal("2/5", Text(logic.Find("Barrel/Tier")));
        Assert.Contains("Barrel1:1", PlayerPrefs.GetString("Inventory"));

        // The second buy is refused with a popup, and the level and points stay where they were.
        Assert.True(logic.Find("BuyButton").GetComponent<UIButton>().Click());
        Assert.NotNull(GameObject.Find("PopupNew(Clone)"));
        Assert.Equal(1, PlayerUpgrades.GetLevel(PlayerUpgrades.Type.Barrel));
        Assert.Equal(30000, CommandPoints.GetCommandPoints());
        Assert.Null(Host.lastException);
    }

    [Fact]
    public void OpenPanelAloneTakesTheGamepadAndClosingGivesItBackToTheSquadScreen()
    {
        MenuScene s = Squad(100000);
        MenuTests.Button("Upgrades", s.squadAdapter.transform, s.squad, "GunButton");
        MenuProperties.isUsingGamepad = false;
        // With the gamepad flag cleared, the first A press leaves focus with the squad screen;
        // only the second A opens the panel.
        MenuTests.Press("A");
        Assert.Same(s.squadAdapter, MenuAdapter.CurrentAdapter);

        MenuTests.Press("A");
        MenuAdapter panel = GameObject.Find("UpgradePrefab(Clone)").GetComponent<MenuAdapter>();
        Assert.Same(panel, MenuAdapter.CurrentAdapter);
        Host.Seconds(0.5f);
        // On the open panel, A buys an Armor tier and the panel stays open.
        MenuTests.Press("A");
        Host.Seconds(1.5f);
        Assert.Equal(1, PlayerUpgrades.GetLevel(PlayerUpgrades.Type.Armor));
        Assert.NotNull(GameObject.Find("UpgradePrefab(Clone)"));

        // B disables the panel and hands focus back to the squad adapter.
        MenuTests.Press("B");
        Assert.False(panel.enabled);
        Assert.Same(s.squadAdapter, MenuAdapter.CurrentAdapter);
        Assert.Null(Host.lastException);
    }
}
