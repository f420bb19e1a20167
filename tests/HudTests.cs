/*
 * Drives a built mission scene through the frame loop and covers the HUD's ammo counts and input
 * hints, the menu toggles and pause, and the mission timer. It also covers HQ shop purchases and
 * airdrops, the mission map, the options volumes, boot camp tutorial gating and the zombie pause
 * menu. Most tests start from Level, which resets Host and the static game state before
 * MissionLevel.Build, so results do not depend on test order. Input goes through Key, Pad and
 * Click, which run frames after each action. Most statics a test changes are set back before it
 * ends.
 */
using UnityEngine;
using Xunit;

/// <summary>The mission HUD, the HQ shop and pause menu, and the mission map through the frame loop.</summary>
[Collection("engine")]
public class HudTests
{
    /// <summary>
    /// Resets the statics the HUD reads: pause, inventory, shop stock, command points, menu flags
    /// and level stars. It then builds the mission with the given level number and squad size and
    /// runs it for the given seconds (2.2 by default). Passing 0 lets a test change the scene
    /// before any time passes.
    /// </summary>
    static MissionLevel Level(int number = 1, int squad = 3, float seconds = 2.2f)
    {
        Host.Reset();
        PauseGame.Unpause();
        PlayerInventory.ResetMissionItemsToDefault();
        ShopInventory.Restock();
        CommandPoints.SetCommandPoints(0);
        MenuProperties.nextMissionIsZombie = false;
        MenuProperties.isUsingGamepad = false;
        MenuProperties.isHQButtonPressedAfterBlink = false;
        LevelStatics.SetLevelStars(2);
        MissionLevel m = MissionLevel.Build(number, squad);
        Host.Seconds(seconds);
        return m;
    }

    /// <summary>
    /// Holds the key down for one frame and releases it for one frame, so each call is a separate
    /// press and the next Key starts from a released key.
    /// </summary>
    static void Key(KeyCode k)
    {
        Host.SetKey(k, true);
        Host.Frame();
        Host.SetKey(k, false);
        Host.Frame();
    }

    static void Pad(string button)
    {
        Host.SetButton(button, true);
        Host.Frame();
        Host.SetButton(button, false);
        Host.Frame();
    }

    /// <summary>
    /// Clicks the UIButton at the path under parent and runs one frame. It returns the button's own
    /// result, which tests use to tell a refused click from an accepted one.
    /// </summary>
    static bool Click(Transform parent, string path)
    {
        bool clicked = parent.Find(path).GetComponent<UIButton>().Click();
        Host.Frame();
        return clicked;
    }

    static string Text(Transform t)
    {
        return t.GetComponent<SpriteText>().Text;
    }

    [Fact]
    public void HudShowsAmmoSelectsWeaponsAndHintsFollowTheInput()
    {
        MissionLevel m = Level();
        InGameButtonsNew b = m.buttons;
        PlayerInventory.AddAmount(ItemBase.ItemName.Grenade, 150);
        PlayerInventory.AddAmount(ItemBase.ItemName.Bazooka, 2);
        Host.Frame();
        // 150 grenades are shown as 99, while the bazooka shows its real count of 2.
        Assert.Equal("99", Text(b.grenadeAmmoAmount));
        Assert.Equal("2", Text(b.bazookaAmmoAmount));
        // With no airstrikes the count is a single space and the button is disabled.
        Assert.Equal(" ", Text(b.airstrikeAmmoAmount));
        Assert.Equal(UIButton.CONTROL_STATE.DISABLED, b.airstrikeButton.GetComponent<UIButton>().controlState);

        Key(KeyCode.Alpha2);
        Assert.True(b.bazookaGlow.gameObject.activeSelf && !b.grenadeGlow.gameObject.activeSelf);
        Assert.Equal(Ammunition.AmmunitionType.Bazooka, m.soldierShoot.activeAmmunition);
        // Alpha3 does not change the selection away from the bazooka, because the airstrike has no
        // ammo.
        Key(KeyCode.Alpha3);
        Assert.True(b.bazookaGlow.gameObject.activeSelf);
        // JoystickButton3 selects grenades and moves the glow off the bazooka.
        Key(KeyCode.JoystickButton3);
        Assert.True(b.grenadeGlow.gameObject.activeSelf && !b.bazookaGlow.gameObject.activeSelf);

        Assert.True(b.grenadeKeyboardHK.enabled && b.grenadeKeyboardHKText.enabled && !b.grenadeGamepadHK.enabled);
        // A gamepad press sets isUsingGamepad and swaps the keyboard hints for gamepad hints. The
        // airstrike hint stays off because it has no ammo.
        Pad("A");
        Assert.True(MenuProperties.isUsingGamepad);
        Assert.True(b.grenadeGamepadHK.enabled && !b.grenadeKeyboardHK.enabled && !b.grenadeKeyboardHKText.enabled);
        Assert.False(b.airstrikeGamepadHK.enabled);
        // A keyboard key switches back to keyboard hints, and the empty airstrike still shows
        // none.
        Key(KeyCode.W);
        Assert.True(b.bazookaKeyboardHK.enabled && !b.bazookaGamepadHK.enabled && !b.airstrikeKeyboardHK.enabled);
        Assert.Null(Host.lastException);
    }

    [Fact]
    public void EscapeStartTabAndBackOpenTheMenusAndPause()
    {
        MissionLevel m = Level();
        InGameButtonsNew b = m.buttons;
        // The hidden position is stored so the pause menu's slide can be measured against it.
        Vector3 hidden = b.pauseMenu.position;
        Assert.NotNull(b.GetComponentInChildren<HQReminder>());
        // Escape opens the pause menu, pauses the game and sets the time scale to 0. It also
        // removes the HQ reminder and sets the flag recording that the HQ button was pressed.
        Key(KeyCode.Escape);
        Assert.Equal(InGameButtonsNew.InGameButtonState.PauseMenu, b.GetCurrentState());
        Assert.True(PauseGame.IsPaused() && Time.timeScale == 0f);
        Host.Seconds(0.6f);
        // After 0.6 s the menu has slid 250 units up, and closing it slides it back to the stored
        // place.
        Assert.Equal(hidden + new Vector3(0f, 250f, 0f), b.pauseMenu.position);
        Assert.Null(b.GetComponentInChildren<HQReminder>());
        Assert.True(MenuProperties.isHQButtonPressedAfterBlink);
        Key(KeyCode.Escape);
        Assert.Equal(InGameButtonsNew.InGameButtonState.ButtonsOnly, b.GetCurrentState());
        Assert.False(PauseGame.IsPaused());
        Host.Seconds(0.6f);
        Assert.Equal(hidden, b.pauseMenu.position);

        // Start toggles the same pause menu and enables its gamepad adapter. Tab opens the map,
        // which also pauses, and Back closes it again.
        Pad("StartButton");
        Assert.Equal(InGameButtonsNew.InGameButtonState.PauseMenu, b.GetCurrentState());
        Assert.True(b.pauseMenuAdapter.enabled);
        Host.Seconds(0.6f);
        Pad("StartButton");
        Assert.Equal(InGameButtonsNew.InGameButtonState.ButtonsOnly, b.GetCurrentState());
        Host.Seconds(0.6f);
        Key(KeyCode.Tab);
        Assert.Equal(InGameButtonsNew.InGameButtonState.MapMenu, b.GetCurrentState());
        Assert.True(PauseGame.IsPaused());
        Host.Seconds(0.6f);
        Pad("BackButton");
        Assert.Equal(InGameButtonsNew.InGameButtonState.ButtonsOnly, b.GetCurrentState());
        Assert.False(PauseGame.IsPaused());
        Assert.Null(Host.lastException);
    }

    [Fact]
    public void MissionTimerShowsUnderItsLimitPunchesEachMinuteAndFlashesAtTheEnd()
    {
        int limit = GameSettings.LimitToShowMissionTimer;
        // With a 61 s showing limit and 64 s to survive, the clock should appear once the time
        // left drops below the limit.
        GameSettings.LimitToShowMissionTimer = 61;
        try
        {
            MissionLevel m = Level(8, 3, 0f);
            InGameButtonsNew b = m.buttons;
            LevelEndCheck end = m.levelEnd.GetComponent<LevelEndCheck>();
            end.surviveTime = 64f;
            Host.Seconds(2.2f);
            Vector3 hidden = b.timerClock.position;
            // Runs frames until the seconds read 00 (1:00 left), for at most 200 frames. At that
            // point the clock is still in its hidden place.
            for (int i = 0; i < 200 && b.timerClockSecondsText.Text != "00"; i++) Host.Frame();
            Assert.Equal(hidden, b.timerClock.position);
            Assert.Equal("1:", b.timerClockMinutesText.Text);
            Host.Seconds(0.2f);
            // The change of minute gives the clock a short scale punch above 1.1.
            Assert.True(b.timerClock.localScale.x > 1.1f);
            Host.Seconds(1f);
            // One second later 59 s remain, which is under the limit, so the clock has moved 250
            // down into view, and no beep has played yet.
            Assert.Equal(hidden + new Vector3(0f, -250f, 0f), b.timerClock.position);
            Assert.Equal("59", b.timerClockSecondsText.Text);
            Assert.DoesNotContain(b.timerBeep, Host.playedClips);

            // Taking 30 s off jumps close to the end. After 1.5 s more the clock reads 0:28, has
            // beeped, has a glow tween, and shows the seconds in a colour other than white.
            end.surviveTime -= 30f;
            Host.Seconds(1.5f);
            Assert.Equal("0:", b.timerClockMinutesText.Text);
            Assert.Equal("28", b.timerClockSecondsText.Text);
            Assert.Contains(b.timerBeep, Host.playedClips);
            Assert.NotNull(b.timerGlow.GetComponent<iTween>());
            Assert.NotEqual(Color.white, b.timerClockSecondsText.Color);
            Assert.Null(Host.lastException);
        }
        finally
        {
            // The limit is static, so it is restored even when an assertion fails.
            GameSettings.LimitToShowMissionTimer = limit;
        }
    }

    [Fact]
    public void HqShopBuysSupportWithCommandPointsAndAbandonLoadsTheDebrief()
    {
        MissionLevel m = Level(1, 1);
        Transform shop = m.buttons.pauseMenu;
        // Enough points are set for the whole list, and Escape opens the shop, which is the pause
        // menu.
        CommandPoints.SetCommandPoints(40000);
        Key(KeyCode.Escape);
        Host.Seconds(0.5f);
        string[] items = { "Paratrooper", "Medipack", "Grenade", "Grenade", "Bazooka", "AirStrike", "Intelpack" };
        // Grenade is clicked twice, so its count reads 2. The seven clicks are priced together at
        // 31 600, shown with a space as the thousands separator.
        foreach (string item in items) Assert.True(Click(shop, item + "Slot/Item"));
        Assert.Equal("2", Text(shop.Find("GrenadeSlot/Count")));
        Assert.Equal("31 600", Text(m.buttons.pauseMenu.GetComponent<InGameMenuNew>().totalPriceText));
        // Medipack already has one. The next click raises it to 2, the click after that is refused
        // with a popup and leaves 2, and Minus then brings it back to 1.
        Click(shop, "MedipackSlot/Item");
        Click(shop, "MedipackSlot/Item");
        Assert.NotNull(GameObject.Find("PopupNew(Clone)"));
        Assert.Equal("2", Text(shop.Find("MedipackSlot/Count")));
        Click(shop, "MedipackSlot/Minus");
        // A second intel pack click leaves its count at 1.
        Click(shop, "IntelpackSlot/Item");
        Assert.Equal("1", Text(shop.Find("IntelpackSlot/Count")));
        Click(shop, "BazookaSlot/Info");
        Assert.Equal(TextManager.GetText("INGAME_SHOP_BAZOOKA_DESCRIPTION"), Text(shop.GetComponent<InGameMenuNew>().itemInfoText));
        Host.Seconds(1f);
        // After a second, the intel pack slot (the last item clicked) is scaled to 1.3, while the
        // bazooka slot whose info was shown stays at 1.
        Assert.Equal(1.3f, shop.Find("IntelpackSlot").localScale.x, 2);
        Assert.Equal(1f, shop.Find("BazookaSlot").localScale.x, 2);

        // Buying charges the listed total: 40 000 − 31 600 = 8 400. The intel pack goes straight
        // into the inventory, while a paratrooper and a supply crate are spawned, with the crate
        // airDropYValue above the first soldier.
        Click(shop, "buyButton");
        Assert.Equal(8400, CommandPoints.GetCommandPoints());
        Assert.Equal(1, PlayerInventory.GetAmount(ItemBase.ItemName.Intelpack));
        Assert.NotNull(GameObject.Find("Paratrooper(Clone)"));
        GameObject crate = GameObject.Find("CombinationCrate(Clone)");
        Assert.Equal(m.soldiers[0].transform.position.y + GameSettings.airDropYValue, crate.transform.position.y, 1);
        // The counts in the shop clear after the purchase.
        Assert.Equal("0", Text(shop.Find("GrenadeSlot/Count")));
        CommandPoints.SetCommandPoints(100000);
        // An intel pack that is already owned is not added again, even with points to spare.
        Click(shop, "IntelpackSlot/Item");
        Assert.Equal("0", Text(shop.Find("IntelpackSlot/Count")));

        // Back unpauses the game. Four seconds later, moving the soldier onto the crate adds 2
        // grenades, 1 bazooka and 1 airstrike, and the paratrooper has become a soldier.
        Click(shop, "BackButton");
        Assert.False(PauseGame.IsPaused());
        Host.Seconds(4f);
        m.soldiers[0].transform.position = crate.transform.position;
        Host.Seconds(0.5f);
        Assert.Equal(2, PlayerInventory.GetAmount(ItemBase.ItemName.Grenade));
        Assert.Equal(1, PlayerInventory.GetAmount(ItemBase.ItemName.Bazooka));
        Assert.Equal(1, PlayerInventory.GetAmount(ItemBase.ItemName.AirStrike));
        Assert.NotNull(GameObject.Find("ParatrooperSoldier(Clone)"));

        Host.Seconds(0.5f);
        Key(KeyCode.Escape);
        Host.Seconds(0.5f);
        // Abandon from the reopened menu loads the Debrief scene and sets the time scale back to
        // 1.
        Click(shop, "AbandonButton");
        Assert.Equal("Debrief", Application.loadedLevelName);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void MapShowsTheLevelObjectivesEnemiesAfterTheIntelPackAndOptions()
    {
        MissionLevel m = Level();
        CommandPoints.SetCommandPoints(5000);
        InGameMapMenu menu = m.buttons.mapMenu.GetComponent<InGameMapMenu>();
        Map map = m.features.GetComponent<Map>();
        Key(KeyCode.Tab);
        Host.Seconds(0.6f);
        // Level 1 shows its own map texture and first objective, with the bonus indicator lit.
        Assert.Equal("map_level1", menu.mapTextureTransform.renderer.material.GetTexture("_MainTex").name);
        Assert.Equal("KILL ALL ENEMIES", Text(menu.firstMainObjectiveText));
        Assert.True(menu.firstBonusObjectiveText.Find("Indicator").renderer.enabled);
        // There are three squad markers for the three soldiers, and enemies stay hidden until the
        // intel pack is bought.
        Assert.Equal(3, map.GetSquadMarkers().Length);
        Assert.Empty(map.GetEnemyMarkers());

        // The intel pack costs 5 000 − 1 000 = 4 000 points here. It reveals one enemy marker,
        // whose y is smaller than the first squad marker's.
        Assert.True(Click(menu.transform, "IntelPackButton"));
        Assert.Equal(1000, CommandPoints.GetCommandPoints());
        Assert.True(menu.intelPackPurchased.renderer.enabled);
        Rect enemy = Assert.Single(map.GetEnemyMarkers());
        Assert.True(enemy.y < map.GetSquadMarkers()[0].y);

        // Opening the options panel hides the squad markers, and clicking Options again closes it
        // and brings them back.
        Click(menu.transform, "OptionsButton");
        Assert.NotNull(GameObject.Find("OptionsLitePrefab(Clone)"));
        Assert.Empty(map.GetSquadMarkers());
        Host.Seconds(0.5f);
        Click(menu.transform, "OptionsButton");
        Host.Seconds(0.5f);
        Assert.Null(GameObject.Find("OptionsLitePrefab(Clone)"));
        Assert.Equal(3, map.GetSquadMarkers().Length);
        // Back leaves the map for buttons only, and no markers remain.
        Click(menu.transform, "BackButton");
        Assert.Equal(InGameButtonsNew.InGameButtonState.ButtonsOnly, m.buttons.GetCurrentState());
        Assert.Empty(map.GetSquadMarkers());
        Assert.Null(Host.lastException);
    }

    [Fact]
    public void OptionsOverTheMapStepTheVolumesThatPlayingSoundsFollowAndTheSettingsKeep()
    {
        MissionLevel m = Level();
        // A sound with the effect volume script, at a base volume of 0.5.
        AudioSource sound = new GameObject("Sound", typeof(AudioSource), typeof(AudioEffectVolume)).GetComponent<AudioSource>();
        sound.volume = 0.5f;
        Key(KeyCode.Tab);
        Host.Seconds(0.6f);
        Click(m.buttons.mapMenu, "OptionsButton");
        Transform options = GameObject.Find("OptionsLitePrefab(Clone)").transform;
        // Each down click takes off 10%. Two effect steps give 80%, and the sound follows at 0.5 ×
        // 0.8 = 0.4; one music step gives 0.9.
        Click(options, "EffectDown");
        Click(options, "EffectDown");
        Click(options, "MusicDown");
        Assert.Equal("80%", Text(options.Find("EffectVolume")));
        Assert.Equal(0.4f, sound.volume, 4);

        // The settings are overwritten and then reloaded, and the saved 0.8 and 0.9 come back.
        GameSettings.audioEffectVolume = GameSettings.audioMusicVolume = 1f;
        SaveSystem.Load();
        Assert.Equal(0.8f, GameSettings.audioEffectVolume);
        Assert.Equal(0.9f, GameSettings.audioMusicVolume);
        // These settings are static, so they are set back to 1.
        GameSettings.audioEffectVolume = GameSettings.audioMusicVolume = 1f;
        Assert.Null(Host.lastException);
    }

    [Fact]
    public void MapIsClosedOnTheDriveLevelsAndTheShopRefusesAFullSquad()
    {
        // On level 4 the map button is disabled, and Tab leaves the state at buttons only.
        MissionLevel m = Level(4);
        Assert.Equal(UIButton.CONTROL_STATE.DISABLED, m.buttons.mapButton.GetComponent<UIButton>().controlState);
        Key(KeyCode.Tab);
        Assert.Equal(InGameButtonsNew.InGameButtonState.ButtonsOnly, m.buttons.GetCurrentState());

        // With a two-soldier squad the paratrooper is refused, and its count stays 0.
        m = Level(1, 2);
        CommandPoints.SetCommandPoints(100000);
        Key(KeyCode.Escape);
        Transform shop = m.buttons.pauseMenu;
        Click(shop, "ParatrooperSlot/Item");
        Assert.Equal("0", Text(shop.Find("ParatrooperSlot/Count")));
        // After air support is disabled, the shop is closed and reopened. A grenade click then
        // leaves the count at 0, while the intel pack still counts 1.
        m.features.GetComponent<Airsupport>().DisableAirsupport();
        Host.Seconds(0.6f);
        Key(KeyCode.Escape);
        Host.Seconds(0.6f);
        Key(KeyCode.Escape);
        Click(shop, "GrenadeSlot/Item");
        Assert.Equal("0", Text(shop.Find("GrenadeSlot/Count")));
        Click(shop, "IntelpackSlot/Item");
        Assert.Equal("1", Text(shop.Find("IntelpackSlot/Count")));
        Assert.Null(Host.lastException);
    }

    [Fact]
    public void BootCampShopWaitsForTheTutorialAndLeadsThroughBazookaBuyBack()
    {
        string bootCamp = GameSettings.bootCampSceneName;
        // Setting the boot camp scene name to Level1 makes the built mission run as the boot camp.
        GameSettings.bootCampSceneName = "Level1";
        try
        {
            MissionLevel m = Level();
            CommandPoints.SetCommandPoints(10000);
            InGameMenuNew shop = m.buttons.pauseMenu.GetComponent<InGameMenuNew>();
            Key(KeyCode.Escape);
            // Until the tutorial enables the buttons, item and buy clicks are refused.
            Assert.False(Click(shop.transform, "BazookaSlot/Item"));
            Assert.False(Click(shop.transform, "buyButton"));
            shop.BootCampEnableButtons();
            // The bazooka highlight fades in. Clicking the bazooka moves the highlight to Buy, and
            // buying costs 10 000 − 6 000 = 4 000 points and moves the highlight to Back.
            shop.StartBazookaAnimation();
            Host.Seconds(0.3f);
            Assert.True(shop.bazookaHighLight.renderer.enabled);
            Assert.True(shop.bazookaHighLight.renderer.material.color.a > 0f);
            Assert.True(Click(shop.transform, "BazookaSlot/Item"));
            Assert.True(shop.buyHighLight.renderer.enabled && !shop.bazookaHighLight.renderer.enabled);
            Assert.True(Click(shop.transform, "buyButton"));
            Assert.Equal(6000, CommandPoints.GetCommandPoints());
            Assert.True(shop.backHighLight.renderer.enabled && !shop.buyHighLight.renderer.enabled);
            shop.StopBackAnimation();
            Assert.False(shop.backHighLight.renderer.enabled);
        }
        finally
        {
            GameSettings.bootCampSceneName = bootCamp;
        }
    }

    [Fact]
    public void ZombiePauseMenuAndTheTutorialHandStopUnderTheMenus()
    {
        // The scene is built directly rather than through Level, because the zombie flag must be
        // set before MissionLevel.Build.
        Host.Reset();
        PauseGame.Unpause();
        MenuProperties.nextMissionIsZombie = true;
        MissionLevel m = MissionLevel.Build(8);
        // The normal pause menu is removed, and a zombie pause menu with its own adapter is placed
        // under the HUD instead.
        m.buttons.pauseMenu = null;
        GameObject zombie = new GameObject("ZombiPauseMenu", typeof(ZombiePauseMenuNew));
        zombie.transform.parent = m.hud.transform;
        m.buttons.zombiePauseMenuAdapter = zombie.AddComponent<TransitioningMenuAdapter>();
        // A tagged tutorial hand and a text box are added, so the hand's movement can be checked
        // while the menus are open.
        GameObject hand = new GameObject("Hand", typeof(TutorialHand));
        hand.tag = "TutorialHand";
        m.buttons.SetTutorialTextBox(new GameObject("TextBox").transform);
        Host.Seconds(2.2f);
        Vector3 hidden = zombie.transform.position;
        // After 2.2 s the hand has moved away from y 0.
        Assert.NotEqual(0f, hand.transform.position.y);

        Key(KeyCode.Escape);
        Assert.Equal(InGameButtonsNew.InGameButtonState.ZombiePauseMenu, m.buttons.GetCurrentState());
        Assert.True(PauseGame.IsPaused() && m.buttons.zombiePauseMenuAdapter.enabled);
        Host.Seconds(0.6f);
        Assert.Equal(hidden + new Vector3(0f, 250f, 0f), zombie.transform.position);
        // While the game is paused the hand stays still, and after the menu closes it moves again.
        Vector3 handPaused = hand.transform.position;
        Host.Seconds(0.3f);
        Assert.Equal(handPaused, hand.transform.position);
        Key(KeyCode.Escape);
        Assert.Equal(InGameButtonsNew.InGameButtonState.ButtonsOnly, m.buttons.GetCurrentState());
        Assert.False(PauseGame.IsPaused() || m.buttons.zombiePauseMenuAdapter.enabled);
        Host.Seconds(0.6f);
        Assert.Equal(hidden, zombie.transform.position);
        handPaused = hand.transform.position;
        Host.Seconds(0.2f);
        Assert.NotEqual(handPaused, hand.transform.position);
        Assert.Null(Host.lastException);
        // The zombie flag is static and is cleared for later tests.
        MenuProperties.nextMissionIsZombie = false;
    }
}
