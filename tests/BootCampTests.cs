/*
 * Runs the boot camp tutorial through simulated frames. Build resets the shared engine, save and
 * campaign statics, builds a mission level under the boot camp scene name and removes its own end
 * and enemy. It then wires a BootCamp component on the extraction box to trigger points, gates,
 * target boards, tanks, a text box and a landing zone. Walk, Key, Click and Tap press input
 * through Host and let time pass. Three facts cover a full run, a squad wiped out, and a late
 * finish over existing campaign progress, and each must call Build first.
 */
using UnityEngine;
using Xunit;
using Task = BootCamp.TutorialTasks;

/// <summary>The boot camp tutorial through the frame loop, on a mission level built as the boot camp scene.</summary>
[Collection("engine")]
public class BootCampTests
{
    /// <summary>
    /// The level Build makes; later steps reach its soldiers, pause and map menus, HUD and HUD
    /// camera through it.
    /// </summary>
    MissionLevel m;
    BootCamp camp;
    /// <summary>
    /// The test keeps its own arrays of boards and tanks and gives the camp clones, so it can still
    /// check each one after it is destroyed.
    /// </summary>
    Transform[] targets, tanks;
    /// <summary>
    /// Indexes 0, 1 and 2 are handed to the camp as its duck-cover, map and extraction gates.
    /// </summary>
    GateManager[] gates;

    /// <summary>
    /// The boot camp: the squad at the origin, the course's points ahead of it (the bazooka point over
    /// the cover point, where the squad halts), two target boards, two tanks, three gates, the
    /// BootCamp on the extraction zone.
    /// </summary>
    void Build(int cp)
    {
        // Host, pause, save and campaign state all live in statics shared by every class in the
        // engine collection, so Build has to run before anything else in a fact.
        Host.Reset();
        PauseGame.Unpause();
        SaveSystem.Reset();
        // The starting balance: at the cover step the 5000 bonus turns 3000 into 8000, and when
        // the tutorial ends the balance is back at this value.
        CommandPoints.SetCommandPoints(cp);
        MenuProperties.isUsingGamepad = MenuProperties.nextMissionIsZombie = false;
        LevelStatics.SetLevelStars(2);
        m = MissionLevel.Build(1, 3, GameSettings.bootCampSceneName);
        // The built level's own end and enemy are removed, leaving the BootCamp box tagged
        // LevelEnd as the level's only end.
        Object.DestroyImmediate(m.levelEnd);
        Object.DestroyImmediate(m.enemy.gameObject);
        // 1e6 hit points keep damage from ending the walk through the course; the fail fact deals
        // 2e6 per soldier to get past them.
        foreach (CharacterSoldier s in m.soldiers) s.SetHitPoints(1e6f);

        // The extraction box sits at z 110; the landing zone is later expected at (0, 0.5, 110).
        GameObject end = MissionLevel.Box("BootCamp", null, new Vector3(0f, 1f, 110f), new Vector3(10f, 2f, 10f));
        end.tag = "LevelEnd";
        end.collider.isTrigger = true;
        camp = end.AddComponent<BootCamp>();
        // The points lie at z 8, 16, 24, 32 and 40, each 4 deep. The bazooka point at z 42 is 14
        // deep and overlaps the cover point, which is why the main fact sees the shop step start
        // right after the cover step. The map point is at z 62.
        camp.tutorialPointMove = Point("MovePoint", 8f, 4f);
        camp.tutorialPointGood1 = Point("Good1Point", 16f, 4f);
        camp.tutorialPointShooting = Point("ShootingPoint", 24f, 4f);
        camp.tutorialPointGood2 = Point("Good2Point", 32f, 4f);
        camp.tutorialPointDuckCover = Point("DuckCoverPoint", 40f, 4f);
        camp.tutorialPointBuyBazookas = Point("BuyBazookasPoint", 42f, 14f);
        camp.tutorialPointMap = Point("MapPoint", 62f, 4f);
        gates = new GateManager[3];
        for (int i = 0; i < 3; i++)
        {
            // For i = 0, 1 and 2 the gates stand at z 36, 56 and 76.
            gates[i] = MissionLevel.Box("Gate" + i, null, new Vector3(40f, 1f, 36f + i * 20f), new Vector3(4f, 2f, 1f)).AddComponent<GateManager>();
        }
        camp.toDuckCoverGate = gates[0].transform;
        camp.toMapGate = gates[1].transform;
        camp.toExtractionGate = gates[2].transform;
        // The main fact expects this dummy's animation idle at first and playing shoot_idle once
        // both boards are down.
        GameObject dummy = new GameObject("Dummy", typeof(Animation), typeof(AudioSource), typeof(TutorialSoldierDummy));
        MissionLevel.Child("MuzzleFlash", dummy.transform, Vector3.zero, typeof(ParticleEmitter));
        camp.soldierDummyShooting = new[] { dummy.transform };
        // Boards stand at z 34 with 20 hit points, tanks at z 58 with 100.
        targets = new[] { Target("Board0", new Vector3(-8f, 0f, 34f), 20f), Target("Board1", new Vector3(14f, 0f, 34f), 20f) };
        camp.shootingTargets = (Transform[])targets.Clone();
        tanks = new[] { Target("Tank0", new Vector3(-3f, 0f, 58f), 100f), Target("Tank1", new Vector3(9f, 0f, 58f), 100f) };
        camp.shootBazookaTargets = (Transform[])tanks.Clone();

        // The template: Hint reads the camp's copy, found as TutorialTextBox(Clone).
        GameObject box = new GameObject("TutorialTextBox");
        MissionLevel.Child("TextBackground", box.transform, Vector3.zero, typeof(MeshRenderer));
        MissionLevel.Child("Text", box.transform, Vector3.zero, typeof(MeshRenderer), typeof(SpriteText));
        camp.tutorialTextBox = box;
        // The map step compares the HUD marker with this prefab's marker child, and the rings must
        // have stopped once the tutorial is won.
        Transform zone = MissionLevel.Prefab("LandingZone");
        MissionLevel.Child("marker", zone, Vector3.zero);
        MissionLevel.Child("rings", zone, Vector3.zero, typeof(ParticleSystem)).particleSystem.Play();
        camp.landingZonePrefab = zone;
        camp.levelEndWinAudio = MissionLevel.Prefab("WinAudio", typeof(AudioSource)).gameObject;
        camp.levelEndLoseAudio = MissionLevel.Prefab("LoseAudio", typeof(AudioSource)).gameObject;
        camp.congratulationAudio = new AudioClip { name = "Congratulation" };
        camp.tutorialBonusCommandPointsAudio = new AudioClip { name = "Bonus" };
    }

    /// <summary>
    /// The main fact expects the first point's collider and renderer off until about 3.5 seconds
    /// in, and its collider off again once the squad has passed it.
    /// </summary>
    static Transform Point(string name, float z, float depth)
    {
        GameObject g = MissionLevel.Box(name, null, new Vector3(3f, 1f, z), new Vector3(24f, 2f, depth));
        g.collider.isTrigger = true;
        g.AddComponent<MeshRenderer>();
        MissionLevel.Child("Glow", g.transform, Vector3.zero, typeof(ParticleEmitter));
        return g.AddComponent<TutorialPoint>().transform;
    }

    /// <summary>A target board (its click collider off until the shooting step) or a tank with its turret.</summary>
    static Transform Target(string name, Vector3 at, float hitPoints)
    {
        // Only the name prefix decides the kind: Tank0 and Tank1 become 4 by 2 by 6 tanks, Board0
        // and Board1 become 2 by 2 by 0.5 boards.
        bool tank = name.StartsWith("Tank");
        GameObject g = MissionLevel.Box(name, null, at, tank ? new Vector3(4f, 2f, 6f) : new Vector3(2f, 2f, 0.5f));
        ((BoxCollider)g.collider).center = new Vector3(0f, 1f, 0f);
        g.AddComponent<Health>().hitPoints = hitPoints;
        g.AddComponent<AttackIndicator>().attackIndicatorPlane = MissionLevel.Prefab("AttackIndicatorPlane", typeof(MeshRenderer));
        // Emission starts off; the main fact expects it on for the boards at the shooting step and
        // for the tanks at the bazooka step.
        MissionLevel.Child("Highlight", g.transform, Vector3.zero, typeof(ParticleEmitter)).particleEmitter.emit = false;
        if (tank)
        {
            // The tank's turret sits 2 above it; its canShoot is expected false at start and true
            // from the bazooka shop step.
            g.tag = "Tank";
            g.layer = LayerMask.NameToLayer("EnemyVehicles");
            MissionLevel.Child("Turret", g.transform, Vector3.up * 2f, typeof(TankTurret));
        }
        else
        {
            // A 3-unit click box 1.5 above the board, the same point the main fact clicks; it
            // stays disabled until the shooting step turns it on.
            GameObject click = MissionLevel.Box("TouchRaycastCollider", g.transform, at + Vector3.up * 1.5f, new Vector3(3f, 3f, 3f));
            click.tag = "TargetBoardCollider";
            click.layer = LayerMask.NameToLayer("RaycastColliders");
            click.collider.enabled = false;
        }
        return g.transform;
    }

    /// <summary>Holds W until the tutorial reaches the task (at most 10 seconds).</summary>
    void Walk(Task until)
    {
        Host.SetKey(KeyCode.W, true);
        // Stops as soon as the task matches or after 500 frames; the key is released either way,
        // and a timeout shows up as a wrong task in the assertion.
        for (int i = 0; i < 500 && camp.GetTutorialTask() != until; i++) Host.Frame();
        Host.SetKey(KeyCode.W, false);
        Assert.Equal(until, camp.GetTutorialTask());
    }

    static void Key(KeyCode k)
    {
        Host.SetKey(k, true);
        Host.Frame();
        Host.SetKey(k, false);
        // The key is down for one frame, then 0.6 seconds pass before the next step.
        Host.Seconds(0.6f);
    }

    static void Click(Vector3 at, int button)
    {
        // Aims the mouse at a world point through the main camera; the main fact uses button 0 for
        // normal fire and button 1 for the bazooka.
        Host.mousePosition = LevelStatics.myMainCamera.WorldToScreenPoint(at);
        Host.SetMouseButton(button, true);
        Host.Frame();
        Host.SetMouseButton(button, false);
        Host.Frames(2);
    }

    static void Tap(Transform menu, string button)
    {
        Assert.True(menu.Find(button).GetComponent<UIButton>().Click());
        Host.Seconds(0.6f);
    }

    static string Hint()
    {
        // Reads the camp's copy of the text box, not the template, which keeps the name
        // TutorialTextBox.
        return GameObject.Find("TutorialTextBox(Clone)").transform.Find("Text").GetComponent<SpriteText>().Text;
    }

    [Fact]
    public void TutorialRunsFromTheFirstMoveToExtractionThenTakesBackWhatItGaveSavesAndLoadsTheChapterIntro()
    {
        Build(3000);
        // At 2 seconds the move point, the tank turret and the dummy are still idle; by 3.5
        // seconds the move point is live and shows its hint.
        Host.Seconds(2f);
        Assert.False(camp.tutorialPointMove.collider.enabled);
        Assert.False(tanks[0].GetComponentInChildren<TankTurret>().canShoot);
        Animation dummy = camp.soldierDummyShooting[0].animation;
        Assert.False(dummy.isPlaying);
        Host.Seconds(1.5f);
        Assert.True(camp.tutorialPointMove.collider.enabled && camp.tutorialPointMove.renderer.enabled);
        Assert.Equal(TextManager.GetText("TUTORIAL_MOVE"), Hint());

        Walk(Task.GoToShooting);
        Assert.False(camp.tutorialPointMove.collider.enabled);
        Walk(Task.GoToGood1);
        Walk(Task.Shooting);
        // Entering the shooting step turns on the boards' click colliders and highlights.
        Assert.True(targets[0].Find("TouchRaycastCollider").collider.enabled && targets[1].Find("Highlight").particleEmitter.emit);
        Host.Seconds(1f);
        foreach (Transform t in targets)
        {
            Click(t.position + Vector3.up * 1.5f, 0);
            Host.Seconds(3f);
            // Unity's overloaded == makes a destroyed object compare equal to null.
            Assert.True(t == null);
        }
        Host.Frame();
        Assert.Equal(Task.GoToGood2, camp.GetTutorialTask());
        Assert.True(dummy.IsPlaying("shoot_idle"));
        Walk(Task.GoToDuckCover);
        // The first gate's collider is off once the walk to cover begins.
        Assert.False(gates[0].collider.enabled);
        Walk(Task.DuckCover);
        Host.Seconds(1f);
        Key(KeyCode.Space);
        Host.Seconds(0.5f);
        // The bazooka point lies where the squad took cover, so the shop step follows at once.
        Assert.Equal(Task.BuyBazookas, camp.GetTutorialTask());
        Assert.True(tanks[1].GetComponentInChildren<TankTurret>().canShoot);
        // 3000 at the start plus the 5000 bonus, also shown as the GUI label "+5 000".
        Assert.Equal(8000, CommandPoints.GetCommandPoints());
        Assert.Contains("+5 000", Host.guiLabels);

        Transform shop = m.buttons.pauseMenu;
        // Opening the pause menu and backing out leaves the task at BuyBazookas; only a purchase
        // moves it on.
        Key(KeyCode.Escape);
        Tap(shop, "BackButton");
        Assert.Equal(Task.BuyBazookas, camp.GetTutorialTask());
        Key(KeyCode.Escape);
        Assert.True(shop.GetComponent<InGameMenuNew>().bazookaHighLight.renderer.enabled);
        // Two taps on the bazooka item and one on buy take the balance from 8000 to 0, and backing
        // out then starts CollectBazookas.
        Tap(shop, "BazookaSlot/Item");
        Tap(shop, "BazookaSlot/Item");
        Tap(shop, "buyButton");
        Assert.Equal(0, CommandPoints.GetCommandPoints());
        Tap(shop, "BackButton");
        Assert.Equal(Task.CollectBazookas, camp.GetTutorialTask());
        Assert.False(shop.GetComponent<InGameMenuNew>().backHighLight.renderer.enabled);
        // Up to 400 frames for the pickup; after it, two bazookas are in the inventory and the
        // tanks are highlighted.
        for (int i = 0; i < 400 && camp.GetTutorialTask() == Task.CollectBazookas; i++) Host.Frame();
        Assert.Equal(Task.ThrowBazookas, camp.GetTutorialTask());
        Assert.Equal(2, PlayerInventory.GetAmount(ItemBase.ItemName.Bazooka));
        Assert.True(tanks[0].Find("Highlight").particleEmitter.emit);

        // While tanks stand, normal fire is held back; the bazooka is not.
        Host.Seconds(1f);
        // A left click at a tank leaves its 100 hit points whole.
        Click(tanks[0].position + Vector3.up, 0);
        Host.Seconds(2f);
        Assert.Equal(100f, tanks[0].GetComponent<Health>().hitPoints);
        foreach (Transform t in tanks)
        {
            // A right click fires a bazooka; each tank is gone 2 seconds later, and both bazookas
            // are used up.
            Click(t.position + Vector3.up, 1);
            Host.Seconds(2f);
            Assert.True(t == null);
        }
        Host.Frame();
        Assert.Equal(Task.GoToMap, camp.GetTutorialTask());
        Assert.Equal(0, PlayerInventory.GetAmount(ItemBase.ItemName.Bazooka));
        Assert.False(gates[1].collider.enabled);

        Walk(Task.Map);
        Transform zone = GameObject.Find("LandingZone(Clone)").transform;
        // The zone takes the extraction box's x and z, at height 0.5.
        Assert.Equal(new Vector3(0f, 0.5f, 110f), zone.position);
        Transform mark = m.hud.transform.Find("ObjectMarkers").GetChild(0);
        Vector3 seen = Camera.main.WorldToScreenPoint(zone.Find("marker").position);
        // The HUD marker's screen height must match the zone marker's, clamped to 20..700, to one
        // decimal place.
        Assert.Equal(Mathf.Clamp(seen.y, 20f, 700f), m.hudCamera.WorldToScreenPoint(mark.position).y, 1);
        // Tab opens the map, and backing out of it starts the walk to extraction and opens the
        // last gate.
        Key(KeyCode.Tab);
        Assert.Equal(InGameButtonsNew.InGameButtonState.MapMenu, m.buttons.GetCurrentState());
        Tap(m.buttons.mapMenu, "BackButton");
        Assert.Equal(Task.GoToExtraction, camp.GetTutorialTask());
        Assert.False(gates[2].collider.enabled);

        Host.SetKey(KeyCode.W, true);
        // The level stops when the squad reaches the BootCamp box, so the loop walks until then,
        // for at most 600 frames.
        for (int i = 0; i < 600 && LevelStatics.isLevelGameOn; i++) Host.Frame();
        Host.SetKey(KeyCode.W, false);
        Assert.True(MenuProperties.isTutorialAccomplished);
        Assert.False(zone.Find("rings").particleSystem.isPlaying);
        Host.Seconds(2f);
        Assert.Contains(TextManager.GetText("NOTIFICATION_TUTORIAL_SUCCESS"), Host.guiLabels);
        Assert.Equal(InGameButtonsNew.InGameButtonState.ShowNothing, m.buttons.GetCurrentState());
        // About 10.5 seconds after the end the loading scene opens for the first chapter's intro.
        // The intro is marked as shown, and the bonus and bazookas are taken back, leaving 3000
        // points and no bazookas.
        Host.Seconds(8.5f);
        Assert.Equal("LevelLoadingScene", Application.loadedLevelName);
        Assert.Equal("chapter1_intro", MenuProperties.nextLevelStr);
        Assert.True(MenuProperties.isChapterIntroShown[0]);
        Assert.Equal(3000, CommandPoints.GetCommandPoints());
        Assert.Equal(0, PlayerInventory.GetAmount(ItemBase.ItemName.Bazooka));

        // In-memory state is cleared first, so the asserts after the load prove the tutorial flag,
        // progress 1 and 3000 points came from the save.
        MenuProperties.Reset();
        CommandPoints.SetCommandPoints(0);
        SaveSystem.Load();
        Assert.True(MenuProperties.isTutorialAccomplished);
        Assert.Equal(1, MenuProperties.campaignProgress);
        Assert.Equal(3000, CommandPoints.GetCommandPoints());
        // Host keeps the last exception raised in the frame loop, and its text becomes the failure
        // message.
        Assert.True(Host.lastException == null, "" + Host.lastException);
    }

    [Fact]
    public void WhenEverySoldierDiesTheFailMessageShowsAndTheSameResetLoadsTheMainMenu()
    {
        Build(3000);
        Host.Seconds(3f);
        // Points, dog tags and grenades gained during the tutorial; after the failure the balance
        // is back to 3000 and the other two are zero.
        CommandPoints.AddCommandPoints(700);
        DogTags.AddDogTags(4);
        PlayerInventory.AddAmount(ItemBase.ItemName.Grenade, 2);
        // 2e6 damage to each soldier, past the 1e6 hit points Build gave them.
        foreach (CharacterSoldier s in m.soldiers) s.HitCharacter(2e6f, null, true, Vector3.zero, 0f, 0f, true, CountAreaDamage.DamageType.Bullet);
        string failed = TextManager.GetText("NOTIFICATION_TUTORIAL_FAILED");
        for (int i = 0; i < 600 && !Host.guiLabels.Contains(failed); i++) Host.Frame();
        Assert.Contains(failed, Host.guiLabels);
        Assert.False(LevelStatics.isLevelGameOn);
        // Nine seconds later the loading scene heads for the main menu, with no tutorial flag,
        // intro flag or campaign progress saved.
        Host.Seconds(9f);
        Assert.Equal("LevelLoadingScene", Application.loadedLevelName);
        Assert.Equal("MainMenuNew", MenuProperties.nextLevelStr);
        Assert.Equal(3000, CommandPoints.GetCommandPoints());
        Assert.Equal(0, DogTags.GetDogTags());
        Assert.Equal(0, PlayerInventory.GetAmount(ItemBase.ItemName.Grenade));
        Assert.False(MenuProperties.isTutorialAccomplished || MenuProperties.isChapterIntroShown[0]);
        Assert.Equal(0, MenuProperties.campaignProgress);
        Assert.True(Host.lastException == null, "" + Host.lastException);
    }

    [Fact]
    public void FinishingItLaterKeepsTheCampaignsProgressAndTheIntroPlaysOnlyOnce()
    {
        // Starts at 0 points with campaign progress 5 and the chapter 1 intro already seen.
        Build(0);
        MenuProperties.campaignProgress = MenuProperties.nextLevel = 5;
        MenuProperties.isChapterIntroShown[0] = true;
        Host.Seconds(3f);
        while (camp.GetTutorialTask() < Task.GoToExtraction) camp.NextTask();
        // Calling NextTask up to GoToExtraction skips the course but still pays the 5000 bonus.
        Assert.Equal(5000, CommandPoints.GetCommandPoints());
        // Placing soldier 1 on the BootCamp box ends the tutorial.
        m.soldiers[1].transform.position = camp.transform.position;
        // Eleven seconds later the tutorial counts as done, and the main menu comes next because
        // the intro was already seen. Progress stays 5 instead of becoming 1, and the bonus is
        // taken back.
        Host.Seconds(11f);
        Assert.True(MenuProperties.isTutorialAccomplished);
        Assert.Equal("MainMenuNew", MenuProperties.nextLevelStr);
        Assert.Equal(5, MenuProperties.campaignProgress);
        Assert.Equal(0, CommandPoints.GetCommandPoints());
        Assert.True(Host.lastException == null, "" + Host.lastException);
    }
}
