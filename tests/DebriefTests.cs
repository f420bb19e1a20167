/*
 * Checks the debrief screen that follows a mission by driving the frame loop. NewGame resets the
 * shared save, points and squad statics and marks the mission being played. Show loads that
 * level's scene, adds its Settings object, hands the result to LevelStatics and creates the
 * debrief from its prefab. Part, Text and Click then read and press parts under the debrief's FG
 * child. One fact reaches the debrief by finishing a built mission, and the others call Show
 * directly.
 */
using UnityEngine;
using Xunit;

/// <summary>The debrief after a mission through the frame loop: scores, stars, progress, revive, forward.</summary>
[Collection("engine")]
public class DebriefTests
{
    /// <summary>
    /// Set by Show, or found by type in the first fact; Part, Text and Click all read from it, so
    /// one of these has to come first.
    /// </summary>
    static InGameDebrief debrief;

    /// <summary>A new game's progress with the given command points and squad (xp each); nextLevel is the mission played.</summary>
    static void NewGame(int cp, int nextLevel, params int[] xp)
    {
        Host.Reset();
        PauseGame.Unpause();
        MenuProperties.nextMissionIsZombie = false;
        SaveSystem.Reset();
        SaveSystem.ResetSoldiers();
        CommandPoints.SetCommandPoints(cp);
        // Both are set to the mission played, as on a first play; the replay cases change
        // campaignProgress afterwards.
        MenuProperties.nextLevel = MenuProperties.campaignProgress = nextLevel;
        // One soldier per xp value, with ids and names S0, S1 and on; the revive popup shows these
        // names.
        SoldierStorage.activeSoldiers = new SoldierStorage.SoldierData[xp.Length];
        for (int i = 0; i < xp.Length; i++)
        {
            SoldierStorage.activeSoldiers[i] = new SoldierStorage.SoldierData { id = i, name = "S" + i, xp = xp[i] };
        }
        // Ranks are recorded here. The first fact raises xp from 90 to 100 after this call and
        // expects the rank badge to turn from Rookie to Private.
        LevelStatics.SetSoldierRanksInLevelStart();
    }

    /// <summary>The debrief over level n after the given result (LevelEndCheck's hand-over), started and shown.</summary>
    static void Show(int level, int stars, bool success, int primary, int secondary)
    {
        // Loads the scene for level n, then adds a Settings-tagged object with that level number
        // and skip turned off.
        Application.LoadLevel("Level" + level);
        GameObject settings = new GameObject("Settings");
        settings.tag = "Settings";
        LevelSettings levelSettings = settings.AddComponent<LevelSettings>();
        levelSettings.levelNumber = level;
        levelSettings.canUseSkip = false;
        LevelStatics.SetLevelStars(stars);
        LevelStatics.SetLevelEnd(success, primary, secondary);
        // A copy of the debrief prefab's component; 0.5 seconds then pass.
        debrief = (InGameDebrief)Object.Instantiate(DebriefScreen.Prefab().GetComponent<InGameDebrief>());
        Host.Seconds(0.5f);
    }

    static Transform Part(string path) { return debrief.transform.Find("FG/" + path); }
    static string Text(string path) { return Part(path).GetComponent<SpriteText>().Text; }
    /// <summary>
    /// Fails if the button refuses the click; two frames then pass.
    /// </summary>
    static void Click(string path) { Assert.True(Part(path).GetComponent<UIButton>().Click()); Host.Frames(2); }

    static void AssertRows(string main, string bonus, string first, string camo, string total)
    {
        // All five rows are compared as one array, so a failure shows every row.
        Assert.Equal(new[] { main, bonus, first, camo, total }, new[] { Text("MainMissionScoreText"), Text("BonusMissionScoreText"),
            Text("LevelSuccessScoreText"), Text("CamoBonusScoreText"), Text("MissionTotalScoreText") });
    }

    [Fact]
    public void MissionEndShowsTheDebriefThatCreditsCountsAndShowsTheSoloBadge()
    {
        // One soldier at 90 xp on level 4; walking soldier 0 onto the level end finishes the
        // mission with 3 stars.
        NewGame(0, 4, 90);
        SoldierStorage.activeSoldiers[0].xp = 100;
        LevelStatics.SetLevelStars(3);
        MissionLevel m = MissionLevel.Build(4, 1);
        Host.Seconds(2f);
        m.soldiers[0].transform.position = m.levelEnd.transform.position;
        Host.Seconds(5.5f);
        debrief = Object.FindObjectOfType<InGameDebrief>();
        // Level 4 is a solo level: 3 stars there pay x1.5 (1000 + 500 + first time 1000 + camo 500).
        Assert.Equal(4500, CommandPoints.GetCommandPoints());
        Assert.Equal("MISSION ACCOMPLISHED", Text("MissionSuccessText"));
        Assert.Same(debrief.GetComponent<MenuAdapter>(), MenuAdapter.CurrentAdapter);
        // Right after the debrief appears the total is still counting, though the balance is
        // already credited.
        Assert.NotEqual("4 500", Text("MissionTotalScoreText"));
        Assert.Same(RankTextureFetcher.GetTexture(SoldierStorage.SoldierRanks.Rookie, false), Part("Soldier1Bar/Rank").renderer.material.GetTexture("_MainTex"));
        Host.Seconds(8f);
        // Eight seconds on, each row has reached its value: 1000 x1.5 = 1500, 500 x1.5 = 750, and
        // so on, summing to 4500.
        AssertRows("1 500", "750", "1 500", "750", "4 500");
        // On this solo win the first bullet is hidden, and both solo badge parts show, with the on
        // badge's particles playing.
        Assert.False(Part("Bullet1").renderer.enabled);
        Assert.True(Part("SoloBadgeOff").renderer.enabled);
        Assert.True(Part("SoloBadgeOn").renderer.enabled);
        Assert.True(Part("SoloBadgeOn/ShowParticle").GetComponent<ParticleSystem>().isPlaying);
        // Promoted in the mission: the rank badge turns over once counting ends.
        Assert.Same(RankTextureFetcher.GetTexture(SoldierStorage.SoldierRanks.Private, false), Part("Soldier1Bar/Rank").renderer.material.GetTexture("_MainTex"));
        Assert.Null(Host.lastException);
    }

    [Fact]
    public void DifficultyScalesTheRowsAndTheDoublerDoublesTheBonusRows()
    {
        // stars, doubler, success, primary, secondary -> rows and total
        object[][] cases =
        {
            new object[] { 1, false, true, 2, 1, "1 600", "400", "800", "400", "3 200" },
            new object[] { 3, false, true, 2, 1, "2 400", "600", "1 200", "600", "4 800" },
            new object[] { 3, true, true, 2, 1, "2 400", "600", "2 400", "1 200", "6 600" },
            new object[] { 5, true, true, 2, 0, "4 000", "0", "4 000", "2 000", "10 000" },
            new object[] { 2, false, false, 1, 0, "1 000", "0", "0", "0", "1 000" },
        };
        // Each case starts from 100 points and three new soldiers on level 7. Rows add up to the
        // total: 1600 + 400 + 800 + 400 = 3200 at one star. The doubler turns the 3-star
        // first-time and camo rows, 1200 and 600, into 2400 and 1200 for 6600, while the main and
        // bonus rows stay as they are. A lost mission pays only the main row.
        foreach (object[] c in cases)
        {
            NewGame(100, 7, 0, 0, 0);
            if ((bool)c[1])
            {
                PlayerInventory.AddAmount(ItemBase.ItemName.CPx2, 1);
            }
            Show(7, (int)c[0], (bool)c[2], (int)c[3], (int)c[4]);
            Host.Seconds(8f);
            AssertRows((string)c[5], (string)c[6], (string)c[7], (string)c[8], (string)c[9]);
            // The shown total, spaces removed, is added to the starting 100; the first case gives
            // 100 + 3200 = 3300.
            Assert.Equal(100 + int.Parse(((string)c[9]).Replace(" ", "")), CommandPoints.GetCommandPoints());
            // A lost mission counts as 0 stars for these checks; the lost 2-star case therefore
            // expects Bullet1 not normal.
            int stars = (bool)c[2] ? (int)c[0] : 0;
            // Bullet3 is normal only at 3 stars and Bullet1 at 1 to 3. The hardcore-on badge needs
            // a 5-star win, while the off badge and a hidden Bullet1 follow the 5-star setting
            // whatever the result.
            Assert.Equal(stars == 3, Part("Bullet3").GetComponent<UIButton>().controlState == UIButton.CONTROL_STATE.NORMAL);
            Assert.Equal(stars >= 1 && stars <= 3, Part("Bullet1").GetComponent<UIButton>().controlState == UIButton.CONTROL_STATE.NORMAL);
            Assert.Equal(stars == 5, Part("HardcoreBadgeOn").renderer.enabled);
            Assert.Equal((int)c[0] == 5, Part("HardcoreBadgeOff").renderer.enabled && !Part("Bullet1").renderer.enabled);
        }
        Assert.Null(Host.lastException);
    }

    [Fact]
    public void StarsAndProgressAreSavedAndTheNextMissionOpens()
    {
        // Level 7 won: its stars are kept and the bonus slot 8 is skipped.
        NewGame(0, 7, 0);
        Show(7, 2, true, 2, 1);
        // Level 7 won at 2 stars gives next level and progress 9, 2 stars stored at index 6 (level
        // minus one), and levelSuccessForRating 1.
        Assert.Equal(new[] { 9, 9, 2, 1 }, new[] { MenuProperties.nextLevel, MenuProperties.campaignProgress, MenuProperties.levelStars[6], MenuProperties.levelSuccessForRating });
        // These are cleared so the load must restore them; 4000 is the balance credited for the
        // win.
        MenuProperties.nextLevel = 0;
        MenuProperties.levelStars[6] = 0;
        SaveSystem.Load();
        Assert.Equal(new[] { 9, 9, 2, 4000 }, new[] { MenuProperties.nextLevel, MenuProperties.campaignProgress, MenuProperties.levelStars[6], CommandPoints.GetCommandPoints() });

        // A replay of level 3 pays no first-time bonus again and leaves progress; a lost mission keeps it too.
        NewGame(0, 3, 0);
        MenuProperties.campaignProgress = 12;
        MenuProperties.isFirstTimeBonusCollected[2] = true;
        Show(3, 1, true, 1, 0);
        // For the replay, progress 12 is left alone, index 2 gets 1 star and 1200 is paid.
        Assert.Equal(new[] { 3, 12, 1, 1200 }, new[] { MenuProperties.nextLevel, MenuProperties.campaignProgress, MenuProperties.levelStars[2], CommandPoints.GetCommandPoints() });
        NewGame(0, 5, 0);
        // A lost level 5 leaves next level and progress at 5 and stores no stars.
        Show(5, 3, false, 0, 0);
        Assert.Equal(new[] { 5, 5, 0 }, new[] { MenuProperties.nextLevel, MenuProperties.campaignProgress, MenuProperties.levelStars[4] });

        // After the last campaign mission both stay at 31.
        NewGame(0, 31, 0);
        Show(31, 2, true, 2, 1);
        Assert.Equal(new[] { 31, 31 }, new[] { MenuProperties.nextLevel, MenuProperties.campaignProgress });
        Assert.Null(Host.lastException);
    }

    [Fact]
    public void FallenSoldierIsRevivedForCommandPointsThroughThePopupAndNotWhenShort()
    {
        // 2100 points and three soldiers; Soldier1Bar shows activeSoldiers[0], so bar n shows
        // soldier n - 1.
        NewGame(2100, 5, 0, 300, 0);
        SoldierStorage.activeSoldiers[1].isDead = true;
        SoldierStorage.activeSoldiers[2].isDead = true;
        Show(5, 2, false, 0, 0);
        // The living soldier's bar has a zero-scaled KIA icon and no revive button.
        Assert.Equal(Vector3.zero, Part("Soldier1Bar/KIAicon").localScale);
        Assert.False(Part("Soldier1Bar/ButtonResurrect").gameObject.activeSelf);
        Assert.Equal(1, SoldierStorage.GetLivingSoldierCount());

        // Bar 2 is S1; Button2 confirms the popup.
        Click("Soldier2Bar/ButtonResurrect");
        GameObject popup = GameObject.Find("PopupNew(Clone)");
        Assert.Equal("Revive S1? You have 2 100 command points.", popup.transform.Find("Text").GetComponent<SpriteText>().Text);
        Assert.True(popup.transform.Find("Button2").GetComponent<UIButton>().Click());
        Host.Seconds(1.2f);
        Assert.Null(GameObject.Find("PopupNew(Clone)"));
        // The balance drops from 2100 to 100, so reviving S1 cost 2000; its revive button is
        // disabled and its KIA icon at scale 3.
        Assert.Equal(100, CommandPoints.GetCommandPoints());
        Assert.Equal(UIButton.CONTROL_STATE.DISABLED, Part("Soldier2Bar/ButtonResurrect").GetComponent<UIButton>().controlState);
        Assert.Equal(3f, Part("Soldier2Bar/KIAicon").localScale.x, 2);
        // Reading the soldiers and points back from PlayerPrefs shows that both the revive and the
        // charge were saved.
        SoldierStorage.Load(PlayerPrefs.GetString("Soldiers"));
        Assert.Equal(2, SoldierStorage.GetLivingSoldierCount());
        Assert.Equal(100, PlayerPrefs.GetInt("CommandPoints"));

        // 100 points are short of the price: the soldier stays fallen and the player is told.
        Click("Soldier3Bar/ButtonResurrect");
        // Confirming for S2 brings a second popup, and the balance, living count and button state
        // stay as they were.
        Assert.True(GameObject.Find("PopupNew(Clone)").transform.Find("Button2").GetComponent<UIButton>().Click());
        Host.Seconds(1f);
        GameObject told = GameObject.Find("PopupNew(Clone)");
        Assert.Equal("You do not have enough command points to revive this soldier.", told.transform.Find("Text").GetComponent<SpriteText>().Text);
        Assert.Equal(100, CommandPoints.GetCommandPoints());
        Assert.Equal(2, SoldierStorage.GetLivingSoldierCount());
        Assert.Equal(UIButton.CONTROL_STATE.NORMAL, Part("Soldier3Bar/ButtonResurrect").GetComponent<UIButton>().controlState);
        Assert.Null(Host.lastException);
    }

    [Fact]
    public void ForwardLoadsTheChapterIntroAfterAChaptersLastLevelElseTheMainMenu()
    {
        // level, won, intro already shown -> scene the loading screen opens
        object[][] cases =
        {
            new object[] { 7, true, false, "chapter2_intro" },
            new object[] { 7, true, true, "MainMenuNew" },
            new object[] { 15, false, false, "MainMenuNew" },
            new object[] { 23, true, false, "chapter4_intro" },
            new object[] { 6, true, false, "MainMenuNew" },
            new object[] { 31, true, false, "chapter5_intro" },
        };
        // After level 7, the last of its chapter, the chapter 2 intro plays unless index 1 of
        // isChapterIntroShown is set. Level 6 and a lost level 15 go to the main menu, 23 and 31
        // open the chapter 4 and 5 intros, and only 31 sets isOutroShown.
        foreach (object[] c in cases)
        {
            int level = (int)c[0];
            NewGame(0, level, 0);
            MenuProperties.isChapterIntroShown[1] = (bool)c[2];
            Show(level, 2, (bool)c[1], 1, 0);
            Click("ButtonForward");
            // The counters snap to their end values before the loading screen comes.
            Host.Seconds(0.1f);
            // With 2 stars, primary 1 and secondary 0, the total is 2500 when won and 1000 when
            // lost.
            Assert.Equal((bool)c[1] ? "2 500" : "1 000", Text("MissionTotalScoreText"));
            Host.Seconds(0.2f);
            Assert.Equal("LevelLoadingScene", Application.loadedLevelName);
            Assert.Equal((string)c[3], MenuProperties.nextLevelStr);
            Assert.Equal(level == 31, MenuProperties.isOutroShown);
        }
        Assert.Null(Host.lastException);
    }

    [Fact]
    public void CombatQuoteShowsWhenTheSaveHoldsItCollected()
    {
        NewGame(0, 2, 0);
        Show(2, 2, true, 1, 1);
        // Before the quote is collected, the debrief shows the hint to find it.
        Assert.Equal("FIND THE COMBAT QUOTE IN THIS MISSION TO READ IT HERE.", Text("CombatActualQuote"));
        // Saving first means the load that follows restores this game with only the CombatQuotes
        // key changed.
        SaveSystem.Save();
        PlayerPrefs.SetString("CombatQuotes", "0,0,1");
        SaveSystem.Load();
        Show(2, 2, true, 1, 1);
        Assert.Equal("INCOMING FIRE HAS THE RIGHT OF WAY.", Text("CombatActualQuote"));
        Assert.False(MurphyCombatQuotes.IsCollectedMurphyCombatQuote(3));
        Assert.Null(Host.lastException);
    }
}
