/*
 * Builds the main menu scene by hand (top bar, main screen, a map with four world pages of mission
 * markers, and the squad screen). It drives the scene with clicks, gamepad buttons and axes, and
 * checks the resulting screen, mission, adapter and control states. BuildMenu calls Fresh first,
 * so each of those tests starts with the Host, save, level and menu statics reset, gamepad mode on
 * and English text loaded. Other tests build only the pieces they need: a button grid under a
 * transitioning adapter, a popup, a greyed label and font switching. MenuTestTarget records the
 * by-name button calls so tests can check which method ran.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>A script that test buttons call by name; it records the calls.</summary>
public class MenuTestTarget : MonoBehaviour
{
    /// <summary>
    /// Holds method names in call order. Buttons reach the private methods below by name.
    /// </summary>
    public List<string> calls = new List<string>();
    void Go() { calls.Add("Go"); }
    void Other() { calls.Add("Other"); }
    void Back() { calls.Add("Back"); }
}

/// <summary>The main menu (top bar, main, map and squad screens) built the way the scripts find it.</summary>
class MenuScene
{
    public TopBarLogic top;
    public MapScreenLogic map;
    public MapSlider slider;
    public SquadLogic squad;
    public UIButton forward, zombieBuy, play, pageLeft, pageRight;
    /// <summary>
    /// The arrays match the scene: five difficulty buttons, markers indexed by mission numbers 0 to
    /// 32, and four squad slots.
    /// </summary>
    public UIButton[] difficulty = new UIButton[5];
    public UIButton[] markers = new UIButton[33];
    public Transform[] slots = new Transform[4];
    public MenuAdapter mainAdapter, mapLeft, mapRight, squadAdapter;
}

/// <summary>
/// The menus: map, squad screen, top bar, options, gamepad adapters, popups,
/// greyed labels and CJK fonts, through the frame loop, the EZ GUI replacement and iTween.
/// </summary>
[Collection("engine")]
public class MenuTests
{
    /// <summary>
    /// Creates a named object and parents it only when a parent is given; null leaves it at the
    /// scene root.
    /// </summary>
    internal static GameObject Go(string name, Transform parent)
    {
        GameObject g = new GameObject(name);
        if (parent != null) g.transform.parent = parent;
        return g;
    }

    internal static T Add<T>(string name, Transform parent) where T : Component
    {
        return Go(name, parent).AddComponent<T>();
    }

    static SpriteText Text(string name, Transform parent)
    {
        return Add<SpriteText>(name, parent);
    }

    /// <summary>
    /// Creates a button that calls the named method on script when clicked, placed at (x, y) with z
    /// 10.
    /// </summary>
    internal static UIButton Button(string name, Transform parent, MonoBehaviour script, string method, float x = 0f, float y = 0f)
    {
        UIButton b = Add<UIButton>(name, parent);
        b.scriptWithMethodToInvoke = script;
        b.methodToInvoke = method;
        b.transform.position = new Vector3(x, y, 10f);
        return b;
    }

    /// <summary>
    /// Adds a MeshRenderer with the given number of new Diffuse materials.
    /// </summary>
    static GameObject Rend(GameObject g, int materials = 1)
    {
        MeshRenderer r = g.AddComponent<MeshRenderer>();
        Material[] m = new Material[materials];
        for (int i = 0; i < materials; i++) m[i] = new Material(Shader.Find("Diffuse"));
        r.materials = m;
        return g;
    }

    /// <summary>
    /// Resets the state the menus read. Gamepad mode starts on, and no adapter is current.
    /// </summary>
    static void Fresh()
    {
        Host.Reset();
        SaveSystem.Reset();
        SaveSystem.ResetSoldiers();
        LevelStatics.ResetLevelStatics();
        PauseGame.Unpause();
        MenuProperties.isUsingGamepad = true;
        MenuProperties.nextMissionIsZombie = false;
        MenuProperties.chapterChange = 0;
        MenuProperties.mainMenuLoaded = true; // the progress the test sets is not overwritten by the save
        MenuAdapter.CurrentAdapter = null;
        TextManager.LoadLanguage(LanguageDetect.englishFile);
    }

    /// <summary>
    /// Loads a panel prefab from Resources and returns its transform.
    /// </summary>
    static Transform Panel(string path)
    {
        return (Resources.Load(path, typeof(GameObject)) as GameObject).transform;
    }

    /// <summary>
    /// Builds the scene with the given campaign progress and the level the map opens on. Each
    /// script's fields are wired to the objects and parents created here.
    /// </summary>
    internal static MenuScene BuildMenu(int progress, int nextLevel)
    {
        Fresh();
        MenuProperties.campaignProgress = progress;
        MenuProperties.nextLevel = nextLevel;
        MenuScene s = new MenuScene();
        Transform prefabs = Go("Prefabs", null).transform;

        Camera uiCamera = Add<Camera>("UICamera", null);
        uiCamera.orthographic = true;
        // An orthographic size of 150 means the UI camera sees 300 units vertically, centred on y
        // 0.
        uiCamera.orthographicSize = 150f;
        uiCamera.transform.position = new Vector3(0f, 0f, -100f);
        Transform top = Go("TopBar", null).transform;
        top.position = new Vector3(0f, 30f, 0f);
        s.top = top.gameObject.AddComponent<TopBarLogic>();
        s.top.CPAmount = Text("CP", top);
        s.top.MedalAmount = Text("Medals", top);
        s.top.backButton = Button("Back", top, s.top, "BackButton");
        s.top.mainMenuAdapter = s.mainAdapter = Add<TransitioningMenuAdapter>("MainAdapter", null);
        s.top.squadAdapter = s.squadAdapter = Add<TransitioningMenuAdapter>("SquadAdapter", null);

        Transform main = Go("Main", null).transform;
        s.top.mainScreenLogic = main.gameObject.AddComponent<MainScreenLogic>();
        s.top.mainScreenLogic.twoDeeElements = Go("Main2D", main).transform;
        s.top.mainScreenLogic.topBar = top.gameObject;
        s.play = Button("Play", s.top.mainScreenLogic.twoDeeElements, s.top.mainScreenLogic, "PlayButton");

        GameObject mapRoot = Go("Map", null);
        // The map root stays inactive while its parts and adapters are added, so its scripts only
        // start once every field is set. Both adapters are disabled before it is activated.
        mapRoot.SetActive(false);
        Transform ui = Go("UI", mapRoot.transform).transform;
        MapScreenLogic map = s.map = s.top.mapScreenLogic = ui.gameObject.AddComponent<MapScreenLogic>();
        map.topBar = top.gameObject;
        Transform slide = Go("Slide", ui).transform;
        s.slider = slide.gameObject.AddComponent<MapSlider>();
        map.mapSlide = slide.gameObject;
        map.missionName = Text("MissionName", ui).transform;
        map.infoWindow = Go("InfoWindow", ui).transform;
        map.blackBackgroundForInfoWindow = Rend(Go("Black", ui)).transform;
        map.primaryObjectivesList = Text("Primary", ui).transform;
        map.secondaryObjectivesList = Rend(Text("Secondary", ui).gameObject).transform;
        map.bonusObjectivesText = Rend(Go("Bonus", ui)).transform;
        map.missionObjectiveTitle = Text("ObjectiveTitle", ui);
        map.missionObjectiveText = Text("ObjectiveText", ui).transform;
        map.missionDescriptionText = Text("Description", ui).transform;
        map.pageIndicator = new GameObject[] { Go("P1", ui), Go("P2", ui), Go("P3", ui), Go("P4", ui) };
        map.worldName = Text("WorldName", ui);
        map.ZombieMissionName = Text("ZombieName", ui).transform;
        map.ZombieMissionDesc = Text("ZombieDesc", ui).transform;
        map.ZombieHiscore = Text("ZombieHiscore", ui);
        Transform zombieSide = Go("SideZombie", ui).transform;
        map.ZombieOpen = Go("Open", zombieSide);
        map.ZombieClosed = Go("Closed", zombieSide);
        Text("Medals", Go("Locked", map.ZombieClosed.transform).transform);
        Text("BulletsNeeded", map.ZombieClosed.transform);
        s.zombieBuy = Button("Buy", map.ZombieClosed.transform, map, "ZombieBuyLevelOpen");
        map.DefaultSide = Go("Side", ui);
        map.NonLockedSection = Go("NonLocked", map.DefaultSide.transform);
        map.DifficultySection = Go("Difficulty", map.DefaultSide.transform);
        for (int i = 0; i < 5; i++)
            s.difficulty[i] = Button("Difficulty" + (i + 1), map.DifficultySection.transform, map, "Difficulty" + (i + 1), 200f, 100f - 20f * i);
        map.difficultyButtons = s.difficulty;
        s.forward = Button("ArrowForward", map.NonLockedSection.transform, map, "ForwardButton", 200f, -20f);
        s.pageLeft = Button("PageLeft", ui, s.slider, "ChangeSlideToLeft", -240f, -120f);
        s.pageRight = Button("PageRight", ui, s.slider, "ChangeSlideToRight", 240f, -120f);
        map.camera3D = Add<Camera>("Camera3D", null);
        // Each world's page (480 apart on the slide) holds its missions' markers L1 to L8, the first also L0.
        for (int w = 0; w < 4; w++)
        {
            Transform levels = Go("LevelIndicators", Go("World" + (w + 1), slide).transform).transform;
            for (int l = w == 0 ? 0 : 1; l <= 8; l++)
            {
                MapLevelSelectLogic select = Add<MapLevelSelectLogic>("L" + l, levels);
                // The mission number is w × 8 + l, so world 0 holds 0 to 8, world 1 holds 9 to 16,
                // world 2 holds 17 to 24 and world 3 holds 25 to 32, which fills all 33 marker
                // slots.
                select.mission = w * 8 + l;
                select.mapScreenLogic = map;
                // Marker x is 480 × w + 50 × l − 250; for example, mission 10 (w 1, l 2) sits at
                // 480 + 100 − 250 = 330.
                s.markers[select.mission] = Button("Open", Go("Buttons", select.transform).transform, select, "SelectLevel", 480f * w + 50f * l - 250f);
            }
        }
        s.top.mapLeftAdapter = s.mapLeft = mapRoot.AddComponent<MissionsMenuAdapter>();
        SideBarMenuAdapter sideBar = mapRoot.AddComponent<SideBarMenuAdapter>();
        sideBar.ForwardButton = s.forward;
        s.top.mapRightAdapter = s.mapRight = sideBar;
        s.mapLeft.enabled = sideBar.enabled = false;
        mapRoot.SetActive(true);

        Transform squadRoot = Go("Squad", null).transform;
        SquadLogic squad = s.squad = s.top.squadLogic = squadRoot.gameObject.AddComponent<SquadLogic>();
        squad.topBar = top.gameObject;
        Transform soldier = Go("Soldier", prefabs).transform;
        soldier.gameObject.AddComponent<Animation>();
        Rend(Go("Cylinder002", soldier), 2);
        Rend(Go("Soldier_helmet", Go("head_bone", Go("spine_bone", Go("root_bone", soldier).transform).transform).transform));
        // One soldier template serves every soldier kind, and its Cylinder002 renderer carries two
        // materials.
        squad.levelStartSoldier = squad.medic = squad.deltaForce = squad.airborne = squad.grenadier = squad.flamer = soldier;
        squad.rank = Rend(Go("Rank", prefabs)).transform;
        Text("Name", squad.rank);
        squad.randomIdleAnimation = Add<RandomIdleAnimation>("Idle", squadRoot).gameObject;
        squad.twoDeeElements = Go("2D", squadRoot).transform;
        squad.threeDeeElements = Go("3D", squadRoot).transform;
        // Four slots under the 3D elements, each with a shadow renderer, become the squad's four
        // soldier parents.
        for (int i = 0; i < 4; i++)
        {
            s.slots[i] = Go("Slot" + i, squad.threeDeeElements).transform;
            Rend(Go("BlobShadow", s.slots[i]));
        }
        squad.soldiersParent1 = s.slots[0];
        squad.soldiersParent2 = s.slots[1];
        squad.soldiersParent3 = s.slots[2];
        squad.soldiersParent4 = s.slots[3];
        squad.diffuseMaterials = new Material[11];
        for (int i = 0; i < 11; i++) squad.diffuseMaterials[i] = new Material(Shader.Find("Diffuse"));
        squad.SpecialistButton = Button("SpecialistButton", squad.twoDeeElements, squad, "ArmorButton");
        squad.camera3D = map.camera3D;
        squad.avaibilityBadges = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            squad.avaibilityBadges[i] = Go("Badge" + i, squad.twoDeeElements);
            Text("text", squad.avaibilityBadges[i].transform);
        }
        // The three selection panels are loaded from Resources.
        squad.specialistSelectionPrefab = Panel("squad/SpecialistsPrefab");
        squad.uniformSelectionPrefab = Panel("squad/UniformsPrefab");
        squad.upgradeSelectionPrefab = Panel("squad/UpgradePrefab");
        // The Prefabs root is deactivated, so its templates do not update or render in the scene.
        prefabs.gameObject.SetActive(false);
        return s;
    }

    /// <summary>
    /// Holds the named button for one frame, then releases it for one frame, giving a single press.
    /// </summary>
    internal static void Press(string button)
    {
        Host.SetButton(button, true);
        Host.Frame();
        Host.SetButton(button, false);
        Host.Frame();
    }

    /// <summary>
    /// Sets the axis for one frame and then returns it to 0 for one frame.
    /// </summary>
    static void Push(string axis, float value)
    {
        Host.SetAxis(axis, value);
        Host.Frame();
        Host.SetAxis(axis, 0f);
        Host.Frame();
    }

    /// <summary>
    /// Returns localized text in upper case, as the map shows titles and briefings.
    /// </summary>
    static string Upper(string key)
    {
        return TextManager.GetText(key).ToUpper();
    }

    [Fact]
    public void MapChoosesWorldMissionAndDifficultyShowsBriefingAndGoesOnToSquad()
    {
        // A passed world shows its last mission: level 20 lies in world 2, so world 1 shows 15.
        MenuScene s = BuildMenu(22, 20);
        Host.Frames(2);
        Assert.True(s.pageLeft.Click());
        Host.Seconds(0.6f);
        Assert.Equal(15, s.map.GetCurrentMission());

        s = BuildMenu(12, 3);
        Host.Frames(2);
        // Opening on level 3 shows its number and its upper-case title.
        Assert.Equal("3. " + Upper("LEVEL_3_TITLE"), s.map.missionName.GetComponent<SpriteText>().Text);

        // Going right and then back left returns to world 0 with the slide at x 0, now showing
        // mission 7. Going right again shows world 1, its bracketed operation name and mission 12.
        Assert.True(s.pageRight.Click());
        Host.Seconds(0.6f);
        Assert.True(s.pageLeft.Click());
        Host.Seconds(0.6f);
        Assert.Equal(0, s.map.GetCurrentWorld());
        Assert.Equal(0f, s.slider.transform.localPosition.x, 3);
        Assert.Equal(7, s.map.GetCurrentMission());
        Assert.True(s.pageRight.Click());
        Host.Seconds(0.6f);
        Assert.Equal(1, s.map.GetCurrentWorld());
        Assert.Equal("[" + TextManager.GetText("OPRATION_NAME_2") + "]", s.map.worldName.Text);
        Assert.Equal(12, s.map.GetCurrentMission());

        // Mission 10 is l 2 in world 1, so its title is numbered 2. Selecting it sets nextLevel
        // and fills the briefing and each objective list with one line ending in a newline.
        Assert.True(s.markers[10].Click());
        Assert.Equal(10, MenuProperties.nextLevel);
        Assert.Equal("2. " + Upper("LEVEL_10_TITLE"), s.map.missionName.GetComponent<SpriteText>().Text);
        Assert.Equal(Upper("LEVEL_10_BRIEFING"), s.map.missionDescriptionText.GetComponent<SpriteText>().Text);
        Assert.Equal(TextManager.GetText(PrimaryMissions.GetLevelPrimaryMissionTexts(10)[0]) + "\n", s.map.primaryObjectivesList.GetComponent<SpriteText>().Text);
        Assert.Equal(TextManager.GetText(SecondaryMissions.GetLevelSecondaryMissionTexts(10)[0]) + "\n", s.map.secondaryObjectivesList.GetComponent<SpriteText>().Text);

        // The chosen difficulty becomes ACTIVE, while the difficulty[1] button is back at NORMAL.
        Assert.True(s.difficulty[3].Click());
        Host.Frame();
        Assert.Equal(UIButton.CONTROL_STATE.ACTIVE, s.difficulty[3].controlState);
        Assert.Equal(UIButton.CONTROL_STATE.NORMAL, s.difficulty[1].controlState);

        // Forward stores difficulty index 3 and opens the squad screen with one active soldier.
        Assert.True(s.forward.Click());
        Host.Frame();
        Assert.Equal(TopBarLogic.TopBarState.SquadScreen, s.top.GetState());
        Assert.Equal(3, MenuProperties.lastDifficultSelection);
        Assert.Single(SoldierStorage.activeSoldiers);
        Assert.Null(Host.lastException);
    }

    [Fact]
    public void GamepadHighlightStaysOnTheShownPageAndAGoesOnWithTheHighlightedMission()
    {
        MenuScene s = BuildMenu(12, 10);
        Host.Frames(2);
        // Play opens the map. With gamepad mode turned off, the first A switches to the gamepad
        // and highlights marker 10, the current mission.
        Assert.True(s.play.Click());
        MenuProperties.isUsingGamepad = false;
        Host.Seconds(0.5f);
        Press("A");
        Assert.Equal(UIButton.CONTROL_STATE.ACTIVE, s.markers[10].controlState);

        // DPad left moves the highlight to mission 9 and selects it. Mission 9 is the first marker
        // on world 1's page, so the next left highlights the page-left button instead of marker 8.
        Push("DPadX", -1f);
        Assert.Equal(UIButton.CONTROL_STATE.ACTIVE, s.markers[9].controlState);
        Assert.Equal(9, s.map.GetCurrentMission());
        Push("DPadX", -1f);
        Assert.Equal(UIButton.CONTROL_STATE.NORMAL, s.markers[8].controlState);
        Assert.Equal(UIButton.CONTROL_STATE.ACTIVE, s.pageLeft.controlState);
        Push("DPadX", 1f);
        Assert.Equal(UIButton.CONTROL_STATE.ACTIVE, s.markers[9].controlState);

        // The first A enables the side bar, and the second opens the squad screen with nextLevel
        // 9.
        Press("A");
        Assert.True(s.mapRight.enabled);
        Press("A");
        Assert.Equal(TopBarLogic.TopBarState.SquadScreen, s.top.GetState());
        Assert.Equal(9, MenuProperties.nextLevel);
        Assert.Null(Host.lastException);
    }

    [Fact]
    public void BonusMissionOpensByStarsOrIsBoughtAndIsRefusedWhenShort()
    {
        MenuScene s = BuildMenu(12, 8);
        Host.Frames(2);
        Assert.Equal(8, s.map.GetCurrentMission());
        Assert.True(s.map.ZombieClosed.activeSelf);
        // At mission 8 with no stars, the bonus mission shows as closed with 0 of 7 needed.
        Assert.Equal("0/7", s.map.ZombieClosed.transform.Find("BulletsNeeded").GetComponent<SpriteText>().Text);

        // Stars of 3 + 3 + 1 = 7 meet the requirement and open it.
        MenuProperties.SetLevelStars(1, 3);
        MenuProperties.SetLevelStars(2, 3);
        MenuProperties.SetLevelStars(3, 1);
        s.map.CheckZombieUI();
        Assert.True(s.map.ZombieOpen.activeSelf);
        Assert.False(s.map.ZombieClosed.activeSelf);

        MenuProperties.ResetLevelStars();
        s.map.CheckZombieUI();
        // With only 1 000 points a popup appears, nothing is charged and the mission stays closed.
        CommandPoints.SetCommandPoints(1000);
        Assert.True(s.zombieBuy.Click());
        Assert.NotNull(GameObject.Find("PopupNew(Clone)"));
        Assert.Equal(1000, CommandPoints.GetCommandPoints());
        Assert.False(s.map.ZombieOpen.activeSelf);

        // The purchase takes 200 000 − 50 000 = 150 000 points and adds the ZombieLevel1 item.
        CommandPoints.SetCommandPoints(200000);
        Assert.True(s.zombieBuy.Click());
        Assert.Equal(50000, CommandPoints.GetCommandPoints());
        Assert.Equal(1, PlayerInventory.GetAmount(ItemBase.ItemName.ZombieLevel1));
        Assert.True(s.map.ZombieOpen.activeSelf);

        // Two pages to the right is world 2, which is shown as locked at progress 12.
        Assert.True(s.pageRight.Click());
        Assert.True(s.pageRight.Click());
        Assert.Equal(TextManager.GetText("WORLD_LOCKED"), s.map.missionObjectiveTitle.Text);
        Assert.Null(Host.lastException);
    }

    [Fact]
    public void MapForwardOnTheBootCampLoadsTheTutorial()
    {
        MenuScene s = BuildMenu(0, 0);
        Host.Frames(2);
        Assert.Equal(Upper("LEVEL_0_TITLE"), s.map.missionName.GetComponent<SpriteText>().Text);
        Assert.Equal(Upper("MAP_SCREEN_TUTORIAL_COMPLETE"), s.map.primaryObjectivesList.GetComponent<SpriteText>().Text);
        // Inside a frame, as a player's click: the level then loads at the end of the frame.
        Host.frameHooks.Add(() => s.forward.Click());
        Host.Frame();
        // The boot camp loads through LevelLoadingScene, with the tutorial flag set and boot_camp
        // as the level name.
        Assert.True(MenuProperties.isNextMissionTutorial);
        Assert.Equal("boot_camp", MenuProperties.nextLevelStr);
        Assert.Equal("LevelLoadingScene", Application.loadedLevelName);
        Assert.Null(Host.lastException);
    }

    [Fact]
    public void SquadIsPickedPanelsOpenAndCloseBackHandsItBackAndForwardLoads()
    {
        MenuScene s = BuildMenu(5, 5);
        // One stored soldier named Adams, with enough points for the purchases below.
        SoldierStorage.Load("1\n1\tAdams\t150\t1\t0\t110\t9\t0.95");
        CommandPoints.SetCommandPoints(100000);
        Host.Frames(2);
        Assert.True(s.forward.Click());
        Host.Frame();
        SoldierStorage.SoldierData[] squad = SoldierStorage.activeSoldiers;
        // Adams keeps first place, and the two added soldiers get ids 2 and 3, the first named by
        // NamePool.getName(1).
        Assert.Equal(3, squad.Length);
        Assert.Equal("Adams", squad[0].name);
        Assert.Equal(new[] { 2, 3 }, new[] { squad[1].id, squad[2].id });
        Assert.Equal(NamePool.getName(1), squad[1].name);
        // While the squad screen holds the picked soldiers, none of them count as living.
        Assert.Equal(0, SoldierStorage.GetLivingSoldierCount());
        Assert.Equal(3, s.slots[2].childCount);
        Assert.Equal("Adams", s.slots[0].GetComponentInChildren<SpriteText>().Text);

        Assert.True(s.squad.SpecialistButton.Click());
        Assert.NotNull(GameObject.Find("SpecialistsPrefab(Clone)"));
        Host.Seconds(0.5f);
        // Buying a medic adds one medic and charges its price. It also leaves the fourth slot with
        // two children, closes the panel and disables the specialist button.
        s.squad.GetSpecialist(PlayerPurchasedStuff.ItemType.medic);
        Host.Seconds(1.5f);
        Assert.Equal(1, PlayerPurchasedStuff.GetItemCount(PlayerPurchasedStuff.ItemType.medic));
        Assert.Equal(100000 - UseCommandPoints.getPrice(ItemBase.ItemName.MedicSoldier), CommandPoints.GetCommandPoints());
        Assert.Equal(2, s.slots[3].childCount);
        Assert.Null(GameObject.Find("SpecialistsPrefab(Clone)"));
        Assert.Equal(UIButton.CONTROL_STATE.DISABLED, s.squad.SpecialistButton.controlState);

        // The first call opens the gun panel and the second closes it.
        s.squad.GunButton();
        Assert.NotNull(GameObject.Find("UpgradePrefab(Clone)"));
        Host.Seconds(0.5f);
        s.squad.GunButton();
        Host.Seconds(1.5f);
        Assert.Null(GameObject.Find("UpgradePrefab(Clone)"));

        s.squad.UniformButton();
        UniformsScript logic = GameObject.Find("UniformsPrefab(Clone)").transform.Find("Logic").GetComponent<UniformsScript>();
        Host.Seconds(0.5f);
        // There are thirty uniforms. Choosing Uniform02 sets uniform 1 and, going by the balance,
        // costs 8 000 points.
        Assert.Equal(30, logic.GetComponentsInChildren<UniformsItemButton>().Length);
        Assert.True(logic.transform.Find("Uniform02").GetComponent<UIButton>().Click());
        Assert.Equal(1, Uniforms.GetUniform());
        Assert.Equal(92000 - UseCommandPoints.getPrice(ItemBase.ItemName.MedicSoldier), CommandPoints.GetCommandPoints());
        Host.Seconds(1.5f);
        Assert.Null(GameObject.Find("UniformsPrefab(Clone)"));

        // Back returns to the map, brings the three soldiers back into the living count and stores
        // them under Soldiers in PlayerPrefs.
        s.top.BackButton();
        Assert.Equal(TopBarLogic.TopBarState.MapScreen, s.top.GetState());
        Assert.Equal(3, SoldierStorage.GetLivingSoldierCount());
        Assert.Contains("Adams", PlayerPrefs.GetString("Soldiers"));

        // Forward on the map and then on the squad screen loads LevelLoadingScene.
        Assert.True(s.forward.Click());
        s.squad.ForwardButton();
        Assert.Equal("LevelLoadingScene", Application.loadedLevelName);
        Assert.Null(Host.lastException);
    }

    [Fact]
    public void TopBarShowsCurrenciesSwitchesToGamepadOpensOptionsAndGoesBack()
    {
        MenuScene s = BuildMenu(5, 5);
        CommandPoints.SetCommandPoints(12345);
        DogTags.SetDogTags(7);
        // A second bar with texts under PointsBarPos, which TopBarUpdate fills.
        Transform bar = Go("HudBar", null).transform;
        SpriteText cp = Text("CPAmountText", Go("PointsBarPos", bar).transform);
        SpriteText dt = Text("DTAmountText", bar.Find("PointsBarPos"));
        Go("BarUpdate", null).AddComponent<TopBarUpdate>().topBars = new[] { bar };
        Host.Frames(2);
        // Points use the same spacing helper as the top bar, and medals show as the count over 62.
        Assert.Equal(Functions.GetSpaceToCPAmount("12345"), s.top.CPAmount.Text);
        Assert.Equal("7/62", s.top.MedalAmount.Text);
        Assert.Equal(s.top.CPAmount.Text, cp.Text);
        Assert.Equal("7", dt.Text);

        // The top bar sits at y 65 on the main screen and is at 30 on the map after 0.4 s, by
        // which time the main screen is inactive.
        Assert.Equal(65f, s.top.transform.localPosition.y, 3);
        Assert.True(s.play.Click());
        Host.Seconds(0.4f);
        Assert.Equal(TopBarLogic.TopBarState.MapScreen, s.top.GetState());
        Assert.Equal(30f, s.top.transform.localPosition.y, 3);
        Assert.Equal(0f, s.map.transform.position.y, 3);
        Assert.False(s.top.mainScreenLogic.gameObject.activeSelf);
        MenuProperties.isUsingGamepad = false;
        // With gamepad mode off, A turns it back on and enables only the map's left adapter.
        Press("A");
        Assert.True(MenuProperties.isUsingGamepad);
        Assert.True(s.mapLeft.enabled);
        Assert.False(s.mainAdapter.enabled || s.mapRight.enabled || s.squadAdapter.enabled);

        s.top.OptionsButton();
        Assert.Equal(TopBarLogic.TopBarState.Options, s.top.GetState());
        Assert.NotNull(GameObject.Find("OptionsPrefab(Clone)"));
        UIButton musicDown = GameObject.Find("OptionsPrefab(Clone)").transform.Find("MusicDown").GetComponent<UIButton>();
        // Music down takes the volume to 0.9, Up restores it, and B closes the options and returns
        // to the map.
        Assert.True(musicDown.Click());
        Assert.Equal(0.9f, GameSettings.audioMusicVolume);
        Assert.True(musicDown.transform.parent.Find("MusicUp").GetComponent<UIButton>().Click());
        Press("B");
        Assert.Equal(TopBarLogic.TopBarState.MapScreen, s.top.GetState());
        Host.Seconds(0.6f);
        Assert.Null(GameObject.Find("OptionsPrefab(Clone)"));

        // Back from the map returns to the main screen and reactivates it.
        s.top.BackButton();
        Assert.Equal(TopBarLogic.TopBarState.MainScreen, s.top.GetState());
        Assert.True(s.top.mainScreenLogic.gameObject.activeSelf);
        Assert.Null(Host.lastException);
    }

    [Fact]
    public void GamepadMovesTheSelectionAndPressesMappedAndTransitionButtons()
    {
        Fresh();
        Add<Camera>("UICamera", null);
        MenuTestTarget target = Add<MenuTestTarget>("Target", null);
        TransitioningMenuAdapter next = Add<TransitioningMenuAdapter>("Next", null);
        next.enabled = false;
        GameObject menu = Go("Menu", null);
        // The menu stays inactive while the initializer's transitions and button mapping are set.
        // After activation and one frame its adapter is current and Play is selected.
        menu.SetActive(false);
        TransitioningMenuAdapter adapter = menu.AddComponent<TransitioningMenuAdapter>();
        TransitioningAdapterInitializer init = menu.AddComponent<TransitioningAdapterInitializer>();
        UIButton play = Button("Play", menu.transform, target, "Go", -2f);
        UIButton other = Button("Other", menu.transform, target, "Other", 2f);
        Button("BackBtn", menu.transform, target, "Back", 0f, -2f);
        // Clicking Other is set to enable the adapter named Next, and the gamepad's B is mapped to
        // BackBtn.
        init.Transitions = new[] { new TransitioningAdapterInitializer.TransitionMetaData { TriggerName = "Other", AdapterNameToEnable = "Next" } };
        init.ButtonMapping = new[] { new TransitioningAdapterInitializer.ButtonMappingMetaData { ControllerButton = Controls.Button.B, UiButtonName = "BackBtn" } };
        menu.SetActive(true);
        Host.Frame();
        Assert.Same(adapter, MenuAdapter.CurrentAdapter);
        Assert.Equal(UIButton.CONTROL_STATE.ACTIVE, play.controlState);

        // A right push on the horizontal axis moves the selection from Play at x −2 to Other at x
        // 2.
        Host.SetAxis("Horizontal", 1f);
        Host.Frame();
        Host.SetAxis("Horizontal", 0f);
        Assert.Equal(UIButton.CONTROL_STATE.NORMAL, play.controlState);
        Assert.Equal(UIButton.CONTROL_STATE.ACTIVE, other.controlState);

        // B calls Back through the mapping, and A then presses the selected Other, which disables
        // this adapter and makes Next current.
        Press("B");
        Assert.Equal(new[] { "Back" }, target.calls);
        Press("A");
        Assert.Equal(new[] { "Back", "Other" }, target.calls);
        Assert.False(adapter.enabled);
        Assert.True(next.enabled);
        Assert.Same(next, MenuAdapter.CurrentAdapter);
        Assert.Null(Host.lastException);
    }

    [Fact]
    public void PopupTakesTheFocusAndGivesItBackWhenItCloses()
    {
        Fresh();
        MenuTestTarget target = Add<MenuTestTarget>("Target", null);
        TransitioningMenuAdapter screen = Add<TransitioningMenuAdapter>("Screen", null);
        Button("Play", screen.transform, target, "Go");
        Host.Frame();
        Assert.Same(screen, MenuAdapter.CurrentAdapter);

        // The popup disables the screen's adapter, takes over as current and shows only the
        // requested image.
        PopupFactory.CreateTwoButton(PopupController.PopupImage.Revive, "Title", "Text", "No", "Yes",
            PopupController.ButtonActionType.Close, PopupController.ButtonActionType.Close);
        GameObject popup = GameObject.Find("PopupNew(Clone)");
        Assert.Equal("Yes", popup.transform.Find("Button2/Text").GetComponent<SpriteText>().Text);
        Assert.True(popup.transform.Find("Images/Revive").gameObject.activeSelf);
        Assert.False(popup.transform.Find("Images/Medal").gameObject.activeSelf);
        Assert.False(screen.enabled);
        Assert.Same(popup.GetComponent<MenuAdapter>(), MenuAdapter.CurrentAdapter);

        Host.Frame();
        // A closes the popup. The screen adapter gets focus back, and Play is never called.
        Press("A");
        Host.Seconds(0.3f);
        Assert.Null(GameObject.Find("PopupNew(Clone)"));
        Assert.True(screen.enabled);
        Assert.Same(screen, MenuAdapter.CurrentAdapter);
        Assert.Empty(target.calls);
        Assert.Null(Host.lastException);
    }

    [Fact]
    public void LabelGreysOutWhenItsButtonIsDisabledBeforeTheStartOrWhilePaused()
    {
        Fresh();
        UIActionBtn button = Add<UIActionBtn>("Button", null);
        button.gameObject.AddComponent<InactiveTextColor>();
        SpriteText label = Text("Label", button.transform);
        // The label's colour while its button is not disabled.
        Color light = new Color(0.97f, 0.95f, 0.905f);
        // Before the level starts, a disabled button greys its label and a normal one restores the
        // light colour.
        button.SetControlState(UIButton.CONTROL_STATE.DISABLED);
        Host.Frame();
        Assert.Equal(Color.grey, label.color);
        button.SetControlState(UIButton.CONTROL_STATE.NORMAL);
        Host.Frame();
        Assert.Equal(light, label.color);

        // Once the level has started, disabling the button leaves the label light, and only a
        // frame run while paused greys it.
        LevelStatics.isLevelStarted = true;
        button.SetControlState(UIButton.CONTROL_STATE.DISABLED);
        Host.Frame();
        Assert.Equal(light, label.color);
        PauseGame.Pause();
        Host.Frame();
        PauseGame.Unpause();
        Assert.Equal(Color.grey, label.color);
    }

    [Fact]
    public void TextSwitchesToTheChineseJapaneseOrKoreanFont()
    {
        Fresh();
        Camera uiCamera = Add<Camera>("UICam", null);
        uiCamera.gameObject.tag = "UICamera";
        string[] languages = { "Chinese", "Japanese", "Korean", "English" };
        // For each language a font asset is registered under Language/LanguageFnt.
        for (int i = 0; i < languages.Length; i++)
        {
            TextAsset font = new TextAsset(languages[i]);
            Host.AddResource(languages[i] + "/" + languages[i] + "Fnt", font);
            TextManager.language = languages[i];
            SpriteText text = Text("Label" + i, null);
            text.CharacterSpacing = 2f;
            text.gameObject.AddComponent<ChineseAssets>();
            Host.Frame();
            // For Chinese, Japanese and Korean the font is swapped, the character spacing becomes
            // 1 and the UI camera renders the text. English leaves the font and camera null and
            // the spacing at 2.
            Assert.Equal(i < 3 ? font : null, text.font);
            Assert.Equal(i < 3 ? 1f : 2f, text.CharacterSpacing);
            Assert.Equal(i < 3 ? uiCamera : null, text.RenderCamera);
        }
        Assert.Null(Host.lastException);
    }
}
