/*
 * Runs a mission level through simulated frames and checks its start-up, music, camera, squad
 * movement, firing, special weapons, targeting and rating against the live components. Every test
 * begins with Level, which resets the shared static state and builds a fresh level. Input is
 * driven through Host: keys, axes, mouse and touches are set, frames or seconds are stepped, then
 * the inputs are cleared. The class is in the "engine" collection, so xUnit runs these tests one
 * after another rather than in parallel with each other on that shared static state.
 */
using UnityEngine;
using Xunit;

/// <summary>The mission through the frame loop, on the level that the start builds.</summary>
[Collection("engine")]
public class MissionTests
{
    /// <summary>
    /// Puts Host, pause, effect volume, mission items, the zombie flag and the star count back to
    /// fixed values before building level "number". Earlier tests change these statics, so skipping
    /// a reset would make results depend on test order.
    /// </summary>
    static MissionLevel Level(int number = 1)
    {
        Host.Reset();
        PauseGame.Unpause();
        GameSettings.audioEffectVolume = 1f;
        PlayerInventory.ResetMissionItemsToDefault();
        MenuProperties.nextMissionIsZombie = false;
        LevelStatics.SetLevelStars(2);
        return MissionLevel.Build(number);
    }

    /// <summary>
    /// Projects the world point to screen space through the main camera, holds the button for
    /// exactly one frame, releases it, then steps two more frames. A right click (button 1) is how
    /// the tests throw special weapons.
    /// </summary>
    static void Click(MissionLevel m, Vector3 at, int button)
    {
        Host.mousePosition = LevelStatics.myMainCamera.WorldToScreenPoint(at);
        Host.SetMouseButton(button, true);
        Host.Frame();
        Host.SetMouseButton(button, false);
        Host.Frames(2);
    }

    [Fact]
    public void LevelStartFadesInAndBeginsPlay()
    {
        MissionLevel m = Level();
        // The fog resource is registered before any frame is stepped.
        Host.AddResource("Fogs/Fog_Day_Desert", new GameObject("Fog_Day_Desert", typeof(MeshRenderer)));
        GameSettings.audioEffectVolume = 0.5f;
        Assert.Equal(0f, AudioListener.volume);
        Host.Seconds(1.8f);
        Assert.InRange(AudioListener.volume, 0.8f, 0.99f);
        Assert.Equal(0.4f, m.ambient.audio.volume, 3);
        Assert.True(TextManager.isStarted);
        Assert.True(m.mainCamera.transform.Find("Fog_Day_Desert(Clone)").renderer.enabled);
        Assert.NotNull(GameObject.Find("SkipButton(Clone)"));
        Assert.True(LevelStatics.isLevelGameOn);
        Host.Seconds(0.4f);
        Assert.Equal(1f, AudioListener.volume);
        Assert.Equal(InGameButtonsNew.InGameButtonState.ButtonsOnly, m.buttons.GetCurrentState());
        // The effect volume is static, so it is set back to 1 for the tests that follow.
        GameSettings.audioEffectVolume = 1f;
        Assert.Null(Host.lastException);
    }

    [Fact]
    public void MusicPicksItsTrackSwellsAndDucks()
    {
        MissionLevel m = Level(2);
        AudioClip track = new AudioClip { name = "track2" };
        Host.AddResource("Audio/Stereobot/The_Question_Is", track);
        AudioSource audio = m.music.audio;
        Host.Seconds(1f);
        Assert.Same(track, audio.clip);
        // The track stays at 0.6 until TriggerAction, swells to 0.9, holds there through 9.5
        // seconds, and is back at 0.6 after 4 more seconds.
        Assert.Equal(0.6f, audio.volume, 3);
        m.music.GetComponent<LevelMusic>().TriggerAction();
        Host.Seconds(1f);
        Assert.Equal(0.9f, audio.volume, 3);
        Host.Seconds(8.5f);
        Assert.Equal(0.9f, audio.volume, 3);
        Host.Seconds(4f);
        Assert.Equal(0.6f, audio.volume, 3);
        // Escape opens the HQ menu and the music ducks; Escape again closes it and the music comes back.
        foreach (float volume in new[] { 0.6f * GameSettings.audioMusicVolumeInGameMenu, 0.6f })
        {
            // The first pass expects 0.6 scaled by audioMusicVolumeInGameMenu, the second expects
            // 0.6 again, so each pass presses Escape once.
            Host.SetKey(KeyCode.Escape, true);
            Host.Frame();
            Host.SetKey(KeyCode.Escape, false);
            Host.Seconds(4f);
            Assert.Equal(volume, audio.volume, 3);
        }
    }

    [Fact]
    public void CameraFollowsTheLeadWithinTheLevelAndTheListenerFollows()
    {
        MissionLevel m = Level();
        Transform lead = m.soldiers[0].transform, cam = m.mainCamera.transform;
        Host.Seconds(3f);
        lead.position = new Vector3(40f, 0f, 20f);
        Host.Seconds(5f);
        Assert.InRange(cam.position.x, 38f, 42f);
        Assert.True(cam.position.z < lead.position.z);
        AudioListenerMaker listener = m.mainCamera.GetComponent<AudioListenerMaker>();
        // The listener is expected exactly 2 units above the lead, not at the camera.
        Assert.Equal(lead.position + new Vector3(0f, 2f, 0f), listener.GetAudioListenerPosition());
        lead.position = new Vector3(495f, 0f, 20f);
        Host.Seconds(8f);
        // With the lead at x = 495 the camera x must stay between 200 and 450, so it stops short
        // of following the lead to the edge.
        Assert.InRange(cam.position.x, 200f, 450f);
        // Far up the level the top edge of the view stays on the 1000 x 1000 ground.
        lead.position = new Vector3(0f, 0f, 495f);
        Host.Seconds(8f);
        Ray top = m.mainCamera.camera.ScreenPointToRay(new Vector3(Screen.width * 0.5f, Screen.height, 0f));
        // This is the z where the top screen ray meets the ground plane y = 0. For example, origin
        // y = 10 and direction y = -0.5 give a distance of 20 along the ray; with direction z =
        // 0.8 the hit is origin.z + 16.
        Assert.InRange(top.origin.z - top.direction.z * top.origin.y / top.direction.y, 400f, 500f);
    }

    [Fact]
    public void KeysAndStickMoveTheSquadAndCoverIsLeftFirst()
    {
        MissionLevel m = Level();
        NavMeshAgent lead = m.soldiers[0].GetComponent<NavMeshAgent>(), second = m.soldiers[1].GetComponent<NavMeshAgent>();
        Host.Frames(2);
        Host.SetKey(KeyCode.W, true);
        Host.Seconds(0.5f);
        Host.SetKey(KeyCode.W, false);
        Assert.True(lead.transform.position.z > 1f);
        // Checks the spacing that moving the squad puts between the lead's and the second
        // soldier's destinations.
        Assert.Equal(m.soldierMove.randomPositionDistanceFromClick, Vector3.Distance(lead.destination, second.destination), 2);
        Host.SetAxis("Horizontal", 1f);
        Host.Seconds(0.5f);
        Host.SetAxis("Horizontal", 0f);
        Assert.True(lead.transform.position.x > 1f);
        Host.Seconds(1f);

        foreach (CharacterSoldier s in m.soldiers) s.TakeCover();
        Vector3 before = lead.transform.position;
        Host.SetKey(KeyCode.D, true);
        Host.Frame();
        Host.SetKey(KeyCode.D, false);
        // Issued in the same frame as the D press, so the test can see how the two locks overlap.
        // The lead must not move for 0.2 s, yet cover is already left; by 0.5 s it has moved
        // right.
        m.soldierMove.DoNotTakeCommand(1f);
        Host.Seconds(0.2f);
        Assert.Equal(before, lead.transform.position);
        Assert.False(m.soldiers[0].isCover);
        Host.Seconds(0.3f);
        Assert.True(lead.transform.position.x > before.x);
        // The lock of DoNotTakeCommand outlasts the get-up lock it replaced.
        before = lead.transform.position;
        Host.SetKey(KeyCode.S, true);
        Host.Seconds(0.2f);
        // While S is held the destination z is unchanged at 0.2 s and has moved back by 0.8 s.
        Assert.Equal(before.z, lead.destination.z, 2);
        Host.Seconds(0.6f);
        Host.SetKey(KeyCode.S, false);
        Assert.True(lead.destination.z < before.z);
    }

    [Fact]
    public void SquadFiresTakesCoverAndUsesSpecialWeapons()
    {
        MissionLevel m = Level();
        PlayerInventory.AddAmount(ItemBase.ItemName.Grenade, 1);
        PlayerInventory.AddAmount(ItemBase.ItemName.Bazooka, 1);
        PlayerInventory.AddAmount(ItemBase.ItemName.AirStrike, 1);
        CharacterEnemy enemy = m.enemy;
        enemy.hitPoints = 1000f;
        Host.Seconds(1.5f);
        Click(m, enemy.transform.position + Vector3.up * 1.5f, 0);
        Assert.True(m.soldiers[1].isShooting);
        Assert.True(enemy.GetComponent<AttackIndicator>().attackIndicatorPlane.renderer.enabled);
        Host.Seconds(1f);
        Assert.True(enemy.hitPoints < 1000f);

        // A quick swipe down orders cover.
        Vector2 from = new Vector2(Screen.width / 2f, Screen.height / 2f);
        // One finger begins at screen centre, then moves 100 and 200 pixels down, one frame per
        // phase.
        foreach (var (y, phase) in new[] { (0f, TouchPhase.Began), (-100f, TouchPhase.Moved), (-200f, TouchPhase.Ended) })
        {
            Host.touches = new[] { new Touch(0, from + new Vector2(0f, y), phase) };
            Host.Frame();
        }
        // Touches are cleared so the ended swipe is not seen again on later frames.
        Host.touches = new Touch[0];
        Assert.True(System.Array.TrueForAll(m.soldiers, s => s.isCover && !s.isShooting));
        Host.Seconds(1f);

        // next and used are read at the same index. With i = 0 the right click uses the one
        // grenade, its count falls to 0, and the active ammunition becomes Bazooka. After the air
        // strike it is None.
        Ammunition.AmmunitionType[] next = { Ammunition.AmmunitionType.Bazooka, Ammunition.AmmunitionType.AirStrike, Ammunition.AmmunitionType.None };
        ItemBase.ItemName[] used = { ItemBase.ItemName.Grenade, ItemBase.ItemName.Bazooka, ItemBase.ItemName.AirStrike };
        Assert.Equal(Ammunition.AmmunitionType.Grenade, m.soldierShoot.activeAmmunition);
        for (int i = 0; i < 3; i++)
        {
            float hp = enemy.hitPoints;
            Click(m, enemy.transform.position + Vector3.up * 1.5f, 1);
            Assert.Equal(0, PlayerInventory.GetAmount(used[i]));
            Assert.Equal(next[i], m.soldierShoot.activeAmmunition);
            Host.Seconds(5f);
            Assert.True(enemy.hitPoints < hp);
        }
        Assert.True(m.buttons.airstrikeGlow.gameObject.activeSelf == false && m.buttons.grenadeGlow.gameObject.activeSelf == false);
        Assert.Null(Host.lastException);
    }

    [Fact]
    public void AHelicopterInTheSquadLeavesStickAimToTheSoldiersAndAloneThrowsNoSpecialWeapon()
    {
        MissionLevel m = Level();
        GameObject helicopter = new GameObject("Helicopter", typeof(SoldierHelicopter));
        // The tag puts the helicopter in the squad alongside the soldiers.
        helicopter.tag = "Soldier";
        Host.Seconds(1.5f);
        Host.SetAxis("RStickY", 1f);
        Host.Seconds(1f);
        Host.SetAxis("RStickY", 0f);
        Assert.NotNull(GameObject.Find("SoldierBullet(Clone)"));
        Assert.Null(Host.lastException);

        // With the helicopter alone in the squad and no vehicle, a special weapon is not thrown.
        foreach (CharacterSoldier s in m.soldiers) s.tag = "Untagged";
        PlayerInventory.AddAmount(ItemBase.ItemName.Grenade, 1);
        Click(m, m.enemy.transform.position + Vector3.up * 1.5f, 1);
        // The grenade count stays at 1, so nothing was spent.
        Assert.Equal(1, PlayerInventory.GetAmount(ItemBase.ItemName.Grenade));
        Assert.Null(Host.lastException);
    }

    [Fact]
    public void BarrelCameraPicksTheNearestTargetInSight()
    {
        MissionLevel m = Level();
        // Besides the level's own enemy, moved to (4, 0, 20), there is a nearer one at (1, 0, 12)
        // and one behind the squad at z = -10. Only "Near" should be picked.
        CharacterEnemy near = MissionLevel.Enemy("Near", new Vector3(1f, 0f, 12f));
        MissionLevel.Enemy("Behind", new Vector3(0f, 0f, -10f));
        m.enemy.transform.position = new Vector3(4f, 0f, 20f);
        Host.Frames(2);
        BarrelCamera barrel = m.soldiers[0].GetComponentInChildren<BarrelCamera>();
        Assert.Same(near.transform, barrel.CheckEnemiesInSight());
    }

    [Fact]
    public void RankBadgeHidesWhileTheHealthBarShowsAndSquadIsRated()
    {
        MissionLevel m = Level();
        Host.Seconds(1f);
        RankIndicator rank = m.soldiers[0].GetComponentInChildren<RankIndicator>();
        GUITexture badge = rank.rankIndicator.guiTexture;
        Assert.True(badge.enabled);
        Vector3 screen = LevelStatics.myMainCamera.WorldToScreenPoint(m.soldiers[0].transform.position);
        // The badge x is a 0..1 screen fraction that must match the soldier's projected x.
        Assert.Equal(screen.x / Screen.width, badge.transform.position.x, 3);
        // The width is the height scaled by the screen aspect. A height of 32 on a 1920 x 1080
        // screen gives a width of about 56.9.
        Assert.Equal(badge.pixelInset.height * Screen.width / Screen.height, badge.pixelInset.width, 3);
        m.soldiers[0].ShowHealthBar();
        Host.Seconds(1f);
        Assert.Equal(0f, badge.color.a);
        Host.Seconds(3f);
        Assert.Equal(0.4f, badge.color.a, 3);

        CalcMaxProperties calc = new GameObject("Calc").AddComponent<CalcMaxProperties>();
        calc.soldierBullet = MissionLevel.Prefab("Bullet", typeof(BulletHit));
        Transform[] units = new Transform[5];
        for (int i = 0; i < 5; i++) units[i] = MissionLevel.Soldier("Unit" + i, new Vector3(-50f, 0f, i * 5f), -1).transform;
        // Only the medic unit gets 250 hit points.
        units[2].GetComponent<Health>().hitPoints = 250f;
        calc.baseSoldier = m.soldiers[0].transform;
        calc.deltaForce = units[0]; calc.machineGunner = units[1]; calc.medic = units[2]; calc.airborne = units[3]; calc.grenadier = units[4];
        PlayerPurchasedStuff.Reset();
        SoldierStorage.SoldierData rookie = new SoldierStorage.SoldierData();
        SoldierStorage.SetDataValuesRelatedToRank(ref rookie);
        SoldierStorage.SoldierData[] squad = SoldierStorage.activeSoldiers;
        SoldierStorage.activeSoldiers = new[] { rookie, rookie };
        Host.Frame();
        // activeSoldiers is static, so the finally block restores the original squad even when an
        // assertion fails.
        try
        {
            float armor = PlayerPurchasedStuff.GetUpgradeValue(PlayerPurchasedStuff.UpgradeType.DamageReduction);
            // Two rookies, each counted as its hp plus the damage-reduction upgrade.
            Assert.Equal(2 * (rookie.hp + armor), calc.GetCurrentStrength(), 3);
            // Adding the medic should raise strength by its 250 hp plus the same armor value.
            Assert.Equal(250f + armor, calc.GetPontentialStength(PlayerPurchasedStuff.ItemType.medic) - calc.GetCurrentStrength(), 3);
            Assert.True(calc.GetPotentialFirePower(PlayerPurchasedStuff.ItemType.medic) > calc.GetCurrentFirePower());
            Assert.True(calc.GetMaxFirePower(3) > calc.GetMaxFirePower(2) && calc.GetMaxStrength(2) > calc.GetCurrentStrength());
        }
        finally
        {
            SoldierStorage.activeSoldiers = squad;
        }
    }
}
