/*
 * Checks the air-supply drops end to end by running the game's frame loop. Each fact builds a
 * scene, calls a drop, advances time and asserts on crate positions, landing effects, inventory
 * counts, hit points, agent speeds and on-screen labels. Level and Step are the shared setup:
 * Level resets the host and the statics that drops read, and Step shifts the squad so a crate
 * either lands unattended or is caught. The bonus-mission and notification facts build their own
 * scenes. Most facts finish by asserting that no exception reached the host during the frames they
 * ran.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>Supply drops and pickups through the frame loop, on the level that the start builds.</summary>
[Collection("engine")]
public class DropTests
{
    /// <summary>
    /// These statics outlive a single fact, and xUnit runs the facts of the engine collection one
    /// after another rather than in parallel. So the host and each static the drops read (pause
    /// state, effect volume, mission items, zombie flag) are reset before level 1 is built. The
    /// enemy is then parked 450 units out along z, and one frame runs so the move is in place
    /// before the caller issues any drop.
    /// </summary>
    static MissionLevel Level()
    {
        Host.Reset();
        PauseGame.Unpause();
        GameSettings.audioEffectVolume = 1f;
        PlayerInventory.ResetMissionItemsToDefault();
        MenuProperties.nextMissionIsZombie = false;
        MissionLevel m = MissionLevel.Build(1);
        // The enemy waits far off: the mission stays on while the drops come.
        m.enemy.transform.position = new Vector3(0f, 0f, 450f);
        Host.Frame();
        return m;
    }

    /// <summary>Moves the squad by offset, away from where the drop comes down.</summary>
    static void Step(MissionLevel m, Vector3 offset)
    {
        // Moves transforms directly, not through the soldiers' navigation, so the squad is off the
        // drop point at once, in the same frame.
        foreach (CharacterSoldier s in m.soldiers)
        {
            s.transform.position += offset;
        }
    }

    /// <summary>
    /// Every drop in these facts is called through the Airsupport component on the level's features
    /// object.
    /// </summary>
    static Airsupport Air(MissionLevel m)
    {
        return m.features.GetComponent<Airsupport>();
    }

    /// <summary>
    /// For each drop kind, checks that the crate spawns exactly airDropYValue above the first
    /// object tagged Soldier, and that the crate's item is found under it after one frame. The
    /// squad is stepped by (10, 0, 5) before any call, so a match shows the spawn point follows the
    /// soldier's current position and not the Vector3.zero that the calls pass along.
    /// </summary>
    [Fact]
    public void AirsupportDropsTheRightCrateAboveTheLead()
    {
        MissionLevel m = Level();
        Airsupport air = Air(m);
        Step(m, new Vector3(10f, 0f, 5f));
        // The expected point is taken after the step, from the soldier's moved position.
        Vector3 above = GameObject.FindGameObjectWithTag("Soldier").transform.position + Vector3.up * GameSettings.airDropYValue;
        // This one-grenade cart feeds the combination drop. Its crate holds an item named
        // SupplyCrate, without the (Clone) suffix the other items carry.
        var cart = new Dictionary<ItemBase.ItemName, int> { { ItemBase.ItemName.Grenade, 1 } };
        var drops = new (System.Action call, string crate, string item)[]
        {
            (() => air.CallMedpackDrop(false, Vector3.zero, 0), "AirsupportMedpack", "Medipack(Clone)"),
            (() => air.CallGranadeDrop(false, Vector3.zero, 0), "AirsupportGrenade", "GrenadeBox(Clone)"),
            (() => air.CallBazookaDrop(false, Vector3.zero, 0), "AirsupportBazooka", "RocketBox(Clone)"),
            (() => air.CallAirStrikeDrop(false, Vector3.zero, 0), "AirsupportAirStrike", "AirStrikeBox(Clone)"),
            (() => air.CallSpeedBoostDrop(false, Vector3.zero, 0), "AirsupportSpeedBoost", "SpeedBoost(Clone)"),
            (() => air.CallCombinationDrop(cart), "CombinationCrate", "SupplyCrate"),
        };
        foreach (var drop in drops)
        {
            drop.call();
            // Each crate is looked up by its prefab name plus "(Clone)".
            GameObject crate = GameObject.Find(drop.crate + "(Clone)");
            Assert.Equal(above, crate.transform.position);
            // The item is looked for under the crate only after one frame has run.
            Host.Frame();
            Assert.NotNull(crate.transform.Find(drop.item));
            // Object.Destroy only takes effect at the end of the frame, so the next frame runs to
            // clear the crate before the next drop is called.
            Object.Destroy(crate);
            Host.Frame();
        }
        Assert.Null(Host.lastException);
    }

    /// <summary>
    /// Follows a grenade crate from its fall to its clean-up. spot is the lead's position when the
    /// drop is called; the squad then steps 20 units along x, so nobody collects the crate and the
    /// freed item must land exactly at spot. At 1 s the crate hangs under an idling parachute
    /// between heights 10 and 59. By 4 s it has landed: the item is unparented, its emitter and the
    /// landing puff are on, and the parachute plays its land clip while fading on a
    /// Transparent/Diffuse material. By 7 s the crate and parachute are gone.
    /// </summary>
    [Fact]
    public void CratesFallLandWithDustOrSplashFreeTheirItemAndFadeTheParachute()
    {
        MissionLevel m = Level();
        Vector3 spot = m.soldiers[0].transform.position;
        Air(m).CallGranadeDrop(false, Vector3.zero, 0);
        Step(m, new Vector3(20f, 0f, 0f));
        GameObject crate = GameObject.Find("AirsupportGrenade(Clone)");
        Host.Seconds(1f);
        Transform parachute = crate.transform.Find("Parachute(Clone)");
        Assert.True(parachute.animation.IsPlaying("parachute_idle"));
        Assert.InRange(crate.transform.position.y, 10f, 59f);
        Host.Seconds(3f);
        Transform item = GameObject.Find("GrenadeBox(Clone)").transform;
        Assert.Null(item.parent);
        Assert.Equal(spot, item.position);
        Assert.True(item.GetChild(0).particleEmitter.emit);
        Assert.True(GameObject.Find("LandingPuff(Clone)").particleEmitter.emit);
        Assert.True(parachute.animation.IsPlaying("parachute_land"));
        Assert.Equal("Transparent/Diffuse", parachute.renderer.material.shader.name);
        // An alpha strictly between 0.01 and 0.99 shows the fade is under way but not finished.
        Assert.InRange(parachute.renderer.material.color.a, 0.01f, 0.99f);
        Host.Seconds(3f);
        // Unity's overloaded == reports destroyed objects as null, so this sees the crate and
        // parachute destroyed while the item still exists.
        Assert.True(crate == null && parachute == null);
        Assert.True(item != null);

        // The combination crate (AirdropNew) comes down into water: a splash, no dust.
        Object.Destroy(GameObject.Find("LandingPuff(Clone)"));
        // The 6 × 1 × 6 trigger is centred on the lead, the point the crate comes down to. The
        // cart is empty, so only the landing is checked, not a pickup.
        GameObject water = new GameObject("Water");
        water.tag = "Water";
        water.transform.position = m.soldiers[0].transform.position;
        water.AddComponent<BoxCollider>().size = new Vector3(6f, 1f, 6f);
        water.collider.isTrigger = true;
        Air(m).CallCombinationDrop(new Dictionary<ItemBase.ItemName, int>());
        Step(m, new Vector3(20f, 0f, 0f));
        crate = GameObject.Find("CombinationCrate(Clone)");
        // The combination crate's parachute child is named plain Parachute, unlike the grenade
        // crate's Parachute(Clone).
        parachute = crate.transform.Find("Parachute");
        Host.Seconds(4f);
        item = GameObject.Find("SupplyCrate").transform;
        Assert.Null(item.parent);
        Assert.True(item.Find("Smoke").particleSystem.isPlaying);
        Assert.NotNull(GameObject.Find("LandingSplash(Clone)"));
        Assert.Null(GameObject.Find("LandingPuff(Clone)"));
        Assert.True(parachute.animation.IsPlaying("parachute_land"));
        Assert.InRange(parachute.renderer.material.color.a, 0.01f, 0.99f);
        Host.Seconds(3f);
        Assert.True(crate == null && item != null);
        Assert.Null(Host.lastException);
    }

    /// <summary>
    /// Inventory counts add up across pickups: the grenade box takes the count to 5, and the cart's
    /// two grenades take it to 7 (5 + 2). The squad is stepped only 4 units off and the lead is
    /// walked back with StartMoving, so collection comes from movement after landing. The Grenades
    /// label is on screen 1 s after the walk and gone 2.1 s later.
    /// </summary>
    [Fact]
    public void SoldiersCollectAmmunitionAndTheShoppingCart()
    {
        MissionLevel m = Level();
        Air(m).CallGranadeDrop(false, Vector3.zero, 0);
        Step(m, new Vector3(4f, 0f, 0f));
        Host.Seconds(4f);
        m.soldiers[0].StartMoving(Vector3.zero, true, false);
        Host.Seconds(1f);
        Assert.Equal(5, PlayerInventory.GetAmount(ItemBase.ItemName.Grenade));
        Assert.Contains("Grenades", Host.guiLabels);
        Host.Seconds(2.1f);
        Assert.DoesNotContain("Grenades", Host.guiLabels);

        // The combination crate: ammunition, healing for every living soldier, a speed boost.
        foreach (CharacterSoldier s in m.soldiers)
        {
            // Every soldier is set to 10 hit points and the third is flagged dead. The cart's
            // medipack then shows as 10 → 85 for the two living soldiers, while the dead one stays
            // at 10.
            s.SetHitPoints(10f);
        }
        m.soldiers[2].isDead = true;
        NavMeshAgent agent = m.soldiers[1].GetComponent<NavMeshAgent>();
        float speed = agent.speed;
        var cart = new Dictionary<ItemBase.ItemName, int>
        {
            { ItemBase.ItemName.Grenade, 2 }, { ItemBase.ItemName.Medipack, 1 }, { ItemBase.ItemName.SpeedBoost, 1 }
        };
        Air(m).CallCombinationDrop(cart);
        // spot is read after the call and before the squad steps 4 units along z; the lead is
        // later walked back there to open the crate.
        Vector3 spot = m.soldiers[0].transform.position;
        Step(m, new Vector3(0f, 0f, 4f));
        Host.Seconds(4f);
        m.soldiers[0].StartMoving(spot, true, false);
        Host.Seconds(1f);
        Assert.Equal(7, PlayerInventory.GetAmount(ItemBase.ItemName.Grenade));
        Assert.Equal(85f, m.soldiers[0].hitPoints, 3);
        Assert.Equal(85f, m.soldiers[1].hitPoints, 3);
        Assert.Equal(10f, m.soldiers[2].hitPoints, 3);
        // The second soldier's agent speed is multiplied by its own speedBoostFactor, although the
        // lead opened the crate.
        Assert.Equal(speed * m.soldiers[1].speedBoostFactor, agent.speed, 3);
        Assert.Contains("Supply crate", Host.guiLabels);
        // The collected supply crate no longer exists in the scene.
        Assert.Null(GameObject.Find("SupplyCrate"));
        Assert.Null(Host.lastException);
    }

    /// <summary>
    /// Builds a zombie-mode scene by hand: one drop point, a one-second drop interval, a marker
    /// spawner under the HUD and a single soldier, with Random.seed fixed so runs repeat. At 1.5 s
    /// there is one Airdrop and one marker, and by 8.5 s no Airdrop component remains. The marker
    /// must project through the HUD camera to the screen point the main camera gives the tracker.
    /// Moving the soldier onto the tracker's parent collects the drop: two frames later the marker
    /// is gone, and a second after that a new drop and marker exist.
    /// </summary>
    [Fact]
    public void BonusMissionDropIsMarkedAndFreesItsSlotWhenCollected()
    {
        Host.Reset();
        MenuProperties.nextMissionIsZombie = true;
        Random.seed = 7;
        LevelStatics.isLevelGameOn = true;
        GameObject settings = new GameObject("Settings");
        settings.tag = "Settings";
        settings.AddComponent<LevelSettings>().canUseSkip = false;
        GameObject ground = new GameObject("Ground");
        ground.AddComponent<BoxCollider>().size = new Vector3(200f, 1f, 200f);
        ground.transform.position = new Vector3(0f, -0.5f, 0f);
        GameObject main = new GameObject("Main Camera", typeof(Camera));
        main.tag = "MainCamera";
        main.transform.position = new Vector3(0f, 75f, -110f);
        main.transform.LookAt(Vector3.zero);
        GameObject hudCamera = new GameObject("HUDCamera", typeof(Camera));
        hudCamera.camera.orthographic = true;
        hudCamera.transform.position = new Vector3(0f, -1000f, -10f);
        GameObject hud = new GameObject("InGameButtons");
        hud.tag = "InGameButtons";
        hud.transform.position = new Vector3(0f, -1000f, 0f);
        GameObject markers = new GameObject("ObjectMarkers");
        markers.transform.parent = hud.transform;
        MapMarkerSpawnerZombie spawner = markers.AddComponent<MapMarkerSpawnerZombie>();
        spawner.airDropMarkerPrefab = MissionLevel.Prefab("AirDropMarker", typeof(MeshRenderer));
        spawner.hudCamera = hudCamera.camera;
        CharacterSoldier soldier = MissionLevel.Soldier("Soldier0", new Vector3(8f, 0f, 0f), 0);
        GameObject features = new GameObject("Features");
        features.tag = "Features";
        MissionLevel.SupplyDrops(features);
        GameObject levelEnd = new GameObject("LevelEnd");
        levelEnd.tag = "LevelEnd";
        ZombieEndCheck check = levelEnd.AddComponent<ZombieEndCheck>();
        check.airDropPoints = new[] { new GameObject("DropPoint").transform };
        check.airDropInterval = 1f;

        // The zombie flag and game-on flag are restored in finally, so a failed assertion cannot
        // leave them set for later facts in the collection.
        try
        {
            Host.Seconds(1.5f);
            Assert.Single(Object.FindObjectsOfType<Airdrop>());
            Assert.Equal(1, markers.transform.childCount);
            Host.Seconds(7f);
            // The one slot is taken: no other drop came down, and the marker sits where the drop is seen.
            Assert.Empty(Object.FindObjectsOfType<Airdrop>());
            Transform tracker = GameObject.Find("ObjectiveMarkerTracker").transform;
            Vector3 seen = main.camera.WorldToScreenPoint(tracker.position);
            Vector3 marked = hudCamera.camera.WorldToScreenPoint(markers.transform.GetChild(0).position);
            // Precision 1 compares the screen x and y after rounding to one decimal place; the
            // depth component is left out.
            Assert.Equal(seen.x, marked.x, 1);
            Assert.Equal(seen.y, marked.y, 1);

            soldier.transform.position = tracker.parent.position;
            Host.Frames(2);
            Assert.Equal(0, markers.transform.childCount);
            Host.Seconds(1f);
            Assert.Single(Object.FindObjectsOfType<Airdrop>());
            Assert.Equal(1, markers.transform.childCount);
            Assert.Null(Host.lastException);
        }
        finally
        {
            MenuProperties.nextMissionIsZombie = false;
            LevelStatics.isLevelGameOn = false;
        }
    }

    /// <summary>
    /// The oneattime queue shows one message at a time, High priority first, while sametime shows
    /// its messages together, each for its own time. The first frame shows x, y and urgent and
    /// plays clips d, e and c. At 0.6 s, x and urgent (0.5 s each) have ended, so y and first show.
    /// At 1.6 s, y (1.5 s) and first (1 s) have ended and second shows. At 2.6 s second has ended
    /// and nothing is left.
    /// </summary>
    [Fact]
    public void NotificationsShowTogetherOrOneAfterAnotherForTheirTime()
    {
        Host.Reset();
        // first goes through the overload with a position and no priority; second and urgent name
        // their priority, and the last argument is the clip name, as the played list shows.
        NotificationMessage first = new NotificationMessage("first", 1f, new Vector3(12.5f, 70f, 0f), true, "a");
        NotificationMessage second = new NotificationMessage("second", 1f, Vector3.zero, true, NotificationMessage.MessagePriority.Normal, "b");
        NotificationMessage urgent = new NotificationMessage("urgent", 0.5f, Vector3.zero, true, NotificationMessage.MessagePriority.High, "c");
        NotificationManagerNew.AddNotificationMessageToQueue("oneattime", first);
        NotificationManagerNew.AddNotificationMessageToQueue("oneattime", second);
        NotificationManagerNew.AddNotificationMessageToQueue("oneattime", urgent);
        NotificationManagerNew.AddNotificationMessageToQueue("sametime", new NotificationMessage("x", 0.5f, Vector3.zero, false, "d"));
        NotificationManagerNew.AddNotificationMessageToQueue("sametime", new NotificationMessage("y", 1.5f, Vector3.zero, false, "e"));
        Host.Frame();
        Assert.Equal(new[] { "x", "y", "urgent" }, Host.guiLabels.ToArray());
        Assert.Equal(new[] { "d", "e", "c" }, Host.playedClips.ConvertAll(c => c.name).ToArray());
        Host.Seconds(0.6f);
        Assert.Equal(new[] { "y", "first" }, Host.guiLabels.ToArray());
        Host.Seconds(1f);
        Assert.Equal(new[] { "second" }, Host.guiLabels.ToArray());
        Host.Seconds(1f);
        Assert.Empty(Host.guiLabels);
    }

    [Fact]
    public void PickupRules()
    {
        // A medipack caught by the soldier under it is collected before landing: living soldiers
        // heal up to their original hit points, and the crate lands without dust.
        MissionLevel m = Level();
        // The starting values show the healing cap: 80 + 50 would pass the original 100 and stops
        // there, while 10 + 50 gives 60.
        m.soldiers[0].SetHitPoints(80f);
        m.soldiers[1].SetHitPoints(10f);
        Air(m).CallMedpackDrop(false, Vector3.zero, 0);
        Host.Seconds(4f);
        Assert.Equal(100f, m.soldiers[0].hitPoints, 3);
        Assert.Equal(60f, m.soldiers[1].hitPoints, 3);
        Assert.Contains("Medipack", Host.guiLabels);
        Assert.Null(GameObject.Find("Medipack(Clone)"));
        Assert.Null(GameObject.Find("LandingPuff(Clone)"));

        // A speed boost lasts its time; a box is collected once, however many soldiers touch it.
        NavMeshAgent agent = m.soldiers[1].GetComponent<NavMeshAgent>();
        float speed = agent.speed;
        Air(m).CallSpeedBoostDrop(false, Vector3.zero, 0);
        Host.Seconds(4f);
        Assert.Equal(speed * m.soldiers[1].speedBoostFactor, agent.speed, 3);
        // Putting soldier 1 on soldier 0 makes two soldiers touch the bazooka box, yet the count
        // reaches only 3.
        m.soldiers[1].transform.position = m.soldiers[0].transform.position;
        Air(m).CallBazookaDrop(false, Vector3.zero, 0);
        Host.Seconds(4f);
        Assert.Equal(3, PlayerInventory.GetAmount(ItemBase.ItemName.Bazooka));
        // The boost was collected within 4 s of its call. Waiting speedBoostTimeFromPack − 4 s
        // after the two 4 s waits puts at least the full boost time since pickup, so the speed
        // must be back to base.
        Host.Seconds(GameSettings.speedBoostTimeFromPack - 4f);
        Assert.Equal(speed, agent.speed, 3);
        Assert.Null(Host.lastException);
    }
}
