/*
 * Runs enemies, civilians, turrets, a barrack and paratroopers through the frame loop, in small
 * scenes made from the game's components rather than a built level. Scene resets the host and the
 * level statics and lays down ground, a downward camera and the features object. Unit builds on
 * Box and Child, and Soldier and Enemy build on Unit, so every actor gets the same collider and
 * base components. Each fact places its actors, advances time with Host.Seconds or Host.Frame, and
 * asserts on states, hit points, positions and spawned objects, using Facing to check aim.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Enemies, civilians and paratroopers through the frame loop, in scenes of the game's components.</summary>
[Collection("engine")]
public class EnemyTests
{
    /// <summary>
    /// Holds the features object of the current scene; each Scene call replaces it, and facts add
    /// game components such as drop types or paratrooper calls to it.
    /// </summary>
    static GameObject features;

    /// <summary>
    /// The host is reset before any object is made, and the seed is fixed so the random sequence
    /// repeats between runs. The ground is a 1000 × 1000 box whose top sits at y 0. The camera sits
    /// 150 up, pitched 90° so it looks straight down, and is stored in LevelStatics.myMainCamera.
    /// </summary>
    static void Scene()
    {
        Host.Reset();
        PauseGame.Unpause();
        UnityEngine.Random.seed = 5;
        MenuProperties.nextMissionIsZombie = false;
        LevelStatics.SetLevelStars(2);
        LevelStatics.isLevelGameOn = true;
        Box("Ground", Vector3.down * 0.5f, new Vector3(1000f, 1f, 1000f)).layer = LayerMask.NameToLayer("Ground");
        LevelStatics.myMainCamera = Child("Camera", null, new Vector3(0f, 150f, 20f), typeof(Camera)).camera;
        LevelStatics.myMainCamera.transform.rotation = Quaternion.Euler(90f, 0f, 0f);
        features = Child("Features", null, Vector3.zero, typeof(CountAreaDamage), typeof(SoldierSeparator));
        features.tag = "Features";
    }

    /// <summary>
    /// Gives a point on the ground plane: the second argument goes to world z, and y stays 0.
    /// </summary>
    static Vector3 V(float x, float z) { return new Vector3(x, 0f, z); }

    static GameObject Box(string name, Vector3 position, Vector3 size)
    {
        GameObject g = Child(name, null, position);
        g.AddComponent<BoxCollider>().size = size;
        return g;
    }

    /// <summary>
    /// The parent is set before localPosition, so the position and identity rotation are relative
    /// to the parent; a null parent leaves them in world space. The parts types are added by the
    /// GameObject constructor.
    /// </summary>
    static GameObject Child(string name, Transform parent, Vector3 localPosition, params Type[] parts)
    {
        GameObject g = new GameObject(name, parts);
        g.transform.parent = parent;
        g.transform.localPosition = localPosition;
        g.transform.localRotation = Quaternion.identity;
        return g;
    }

    /// <summary>
    /// Every unit gets a 1 × 2 × 1 box with its centre raised by 1, so the collider spans y 0 to 2
    /// on the ground. The tag and yaw are set before Animation, NavMeshAgent, AudioSource and then
    /// the extra parts are added, in that order.
    /// </summary>
    static GameObject Unit(string name, string tag, Vector3 position, float yaw, params Type[] parts)
    {
        GameObject g = Box(name, position, new Vector3(1f, 2f, 1f));
        ((BoxCollider)g.collider).center = Vector3.up;
        g.tag = tag;
        g.transform.rotation = Quaternion.Euler(0f, yaw, 0f);
        foreach (Type t in new[] { typeof(Animation), typeof(NavMeshAgent), typeof(AudioSource) }.Concat(parts)) g.AddComponent(t);
        return g;
    }

    /// <summary>
    /// id is -1 unless the caller gives one. The 500 hit points are the baseline that facts compare
    /// against to tell whether a soldier was hit.
    /// </summary>
    static CharacterSoldier Soldier(string name, Vector3 position, int id = -1)
    {
        CharacterSoldier s = Unit(name, "Soldier", position, 0f, typeof(SoldierStatics), typeof(CharacterSoldier)).GetComponent<CharacterSoldier>();
        s.GetComponent<SoldierStatics>().SetID(id);
        s.bulletPrefab = MissionLevel.Prefab("SoldierBullet", typeof(BulletHit));
        s.hitPoints = 500f;
        return s;
    }

    /// <summary>
    /// The fields are set after the component is added and before the next frame runs, so every
    /// enemy starts observing, with auto shooting on and a bullet prefab.
    /// </summary>
    static T Enemy<T>(string name, Vector3 position, float yaw) where T : CharacterEnemy
    {
        T e = Unit(name, "Enemy", position, yaw, typeof(T)).GetComponent<T>();
        e.isObserving = true;
        e.isAutoShootingOn = true;
        e.bulletPrefab = MissionLevel.Prefab("EnemyBullet", typeof(BulletHit));
        return e;
    }

    /// <summary>
    /// Returns the angle in degrees (0 to 180) between a's forward and the flat direction to b. The
    /// height difference is dropped: a at the origin facing +z and b at (1, 5, 1) gives 45.
    /// </summary>
    static float Facing(Component a, Component b)
    {
        Vector3 d = b.transform.position - a.transform.position;
        return Vector3.Angle(a.transform.forward, new Vector3(d.x, 0f, d.z));
    }

    /// <summary>
    /// Swaps in a one-entry squad (id 7) and a certain drop chance, and restores both in finally.
    /// The spotter at (−8, 20) with yaw 171° starts about 13° off the soldier (the bearing is about
    /// 158°); within 2 s it has turned to within 1° and is firing. E and Ally face +z, away from
    /// the soldier, and stay quiet until E is shot. E then dies, leaves a drop, gives the stored
    /// soldier 50 xp and raises stat_medal to 1.
    /// </summary>
    [Fact]
    public void RiflemanSpotsFiresCallsAlliesDiesDropsAndAwards()
    {
        Scene();
        new GameObject("Steam", typeof(SteamManager));
        SoldierStorage.SoldierData[] squad = SoldierStorage.activeSoldiers;
        SoldierStorage.activeSoldiers = new[] { new SoldierStorage.SoldierData { id = 7 } };
        float chance = DropManager.dropChance;
        try
        {
            DropTypes drops = features.AddComponent<DropTypes>();
            drops.grenadeDrop = drops.bazookaDrop = drops.airStrikeDrop = MissionLevel.Prefab("Drop");
            DropManager.dropChance = 1f;
            CharacterSoldier s = Soldier("S", Vector3.zero, 0);
            CharacterEnemyNormal spotter = Enemy<CharacterEnemyNormal>("Spotter", V(-8f, 20f), 171f);
            CharacterEnemyNormal e = Enemy<CharacterEnemyNormal>("E", V(10f, 20f), 0f);
            CharacterEnemyNormal ally = Enemy<CharacterEnemyNormal>("Ally", V(14f, 26f), 0f);
            e.hitPoints = 25f;
            Host.Seconds(2f);
            Assert.True(spotter.isShooting && spotter.GetSeesEnemy() && Facing(spotter, s) < 1f && s.hitPoints < 500f);
            Assert.False(e.isShooting || ally.isShooting);
            s.SetShootingTarget(e.transform);
            s.isShooting = true;
            // Frames run until E's hit points leave 25, for at most 200 frames. One bullet takes
            // it to 15, and that hit sets both E and its ally shooting.
            for (int i = 0; i < 200 && e.hitPoints == 25f; i++) Host.Frame();
            Assert.Equal(15f, e.hitPoints);
            Assert.True(e.isShooting && ally.isShooting && ally.GetSeesEnemy());
            Host.Seconds(3f);
            Assert.True(e.isDead && GameObject.Find("Drop(Clone)") != null);
            Assert.Equal(50, SoldierStorage.activeSoldiers[0].xp);
            Steamworks.SteamUserStats.GetStat("stat_medal", out int medals);
            Assert.Equal(1, medals);
            Assert.Null(Host.lastException);
        }
        finally
        {
            SoldierStorage.activeSoldiers = squad;
            DropManager.dropChance = chance;
        }
    }

    /// <summary>
    /// The flamer starts 30 units ahead, facing the soldier. It closes to its 20-unit
    /// maxShootingDistance (asserted between 15 and 20.5) and burns the soldier. Two hits of 65 and
    /// 5 (70 in all) make it flee with the leak playing and more than 5 units still to go. Placing
    /// the soldier 1 unit beside it then ends with the flamer destroyed, an explosion present and
    /// fresh damage on the soldier.
    /// </summary>
    [Fact]
    public void FlamerClosesInFlamesThenFleesLeakingAndExplodes()
    {
        Scene();
        var s = Soldier("S", Vector3.zero);
        CharacterEnemyFlamer f = Enemy<CharacterEnemyFlamer>("Flamer", V(0f, 30f), 180f);
        // A second flamer has no flame prefab: it goes through its attacks without one.
        CharacterEnemyFlamer dry = Enemy<CharacterEnemyFlamer>("Dry", V(-10f, 30f), 180f);
        foreach (CharacterEnemyFlamer each in new[] { f, dry })
        {
            Transform bone = each.transform;
            // Each bone is made a child of the last, 0.2 up from its parent, so FlamePoint ends
            // 1.4 (7 × 0.2) above the flamer's root.
            foreach (string name in "root_bone/spine_bone/right_arm1_bone/right_arm2_bone/right_arm3_bone/Box003/FlamePoint".Split('/'))
                bone = Child(name, bone, Vector3.up * 0.2f).transform;
            each.maxShootingDistance = 20f;
        }
        f.flamePrefab = MissionLevel.Prefab("Flame", typeof(ParticleEmitter), typeof(CountFlameDamage));
        f.explosionPrefab = MissionLevel.Prefab("FlamerExplosion");
        f.particleLeak = Child("Leak", f.transform, Vector3.zero, typeof(ParticleSystem)).transform;
        Host.Seconds(3.5f);
        Assert.InRange(Vector3.Distance(f.transform.position, s.transform.position), 15f, 20.5f);
        Assert.True(s.hitPoints < 500f);
        foreach (float hit in new[] { 65f, 5f }) f.HitCharacter(hit, s.transform, true, Vector3.zero, 0f, 0f, true, CountAreaDamage.DamageType.Bullet);
        Host.Seconds(0.5f);
        Assert.True(f.isMoving && f.GetComponent<NavMeshAgent>().remainingDistance > 5f && f.particleLeak.particleSystem.isPlaying);
        Host.Seconds(2.3f);
        float hp = s.hitPoints;
        s.transform.position = f.transform.position + Vector3.right;
        Host.Seconds(0.4f);
        Assert.True(f == null && GameObject.Find("FlamerExplosion(Clone)") != null && s.hitPoints < hp);
        Assert.Null(Host.lastException);
    }

    /// <summary>
    /// The grenadier starts at z 50, inside its 60-unit observe distance. By 3.3 s it stands still
    /// at z 35 (±0.5), 15 units from the soldier. Within 2.2 s more its grenade, a 2.5-mass
    /// rigidbody carrying area damage, has exploded less than 8 units from the soldier and hurt it,
    /// while the grenadier has kept its spot.
    /// </summary>
    [Fact]
    public void GrenadierChargesStopsInRangeAndThrowsAGrenadeThatExplodesNearItsTarget()
    {
        Scene();
        var s = Soldier("S", Vector3.zero);
        CharacterEnemyGrenadier g = Enemy<CharacterEnemyGrenadier>("Grenadier", V(0f, 50f), 180f);
        g.observeDistance = 60f;
        g.grenadeInHand = Child("Hand", g.transform, new Vector3(0.4f, 2.4f, 0.6f), typeof(MeshRenderer)).transform;
        g.grenade = MissionLevel.Prefab("EnemyGrenade", typeof(Rigidbody), typeof(SphereCollider), typeof(AreaDamage));
        g.grenade.rigidbody.mass = 2.5f;
        g.grenade.GetComponent<AreaDamage>().explosionPrefab = MissionLevel.Prefab("GrenadeExplosion");
        Host.Seconds(3.3f);
        Assert.True(Mathf.Abs(g.transform.position.z - 35f) < 0.5f && !g.isMoving);
        Host.Seconds(2.2f);
        GameObject blast = GameObject.Find("GrenadeExplosion(Clone)");
        Assert.True(Vector3.Distance(blast.transform.position, s.transform.position) < 8f && s.hitPoints < 500f);
        Assert.InRange(g.transform.position.z, 34.5f, 35.5f);
        Assert.Null(Host.lastException);
    }

    /// <summary>
    /// Civilians stay put until the soldier comes near: at 1 s neither follows, yet the animation
    /// mix has already given them different move speeds. Walking the soldier to (0, 25), 15 units
    /// short of the first civilian, triggers both. first follows the soldier and second keeps
    /// following first. After the soldier walks to (30, 10) and 15 s pass, both have stopped, with
    /// first 6 to 10 units from the soldier and second 3 to 6 from first, and the chained civilian
    /// is within 25 units.
    /// </summary>
    [Fact]
    public void RescuedCiviliansFollowTheSquadAtTheirDistancesOutOfStep()
    {
        Scene();
        var s = Soldier("S", Vector3.zero);
        Type civ = typeof(CharacterCivilianSoldier);
        // The first tagged civilian is told to follow another civilian: it takes one that is not itself.
        CharacterCivilianSoldier chained = (CharacterCivilianSoldier)Unit("Civ0", "CivilianSoldier", V(-3f, 44f), 0f, civ).GetComponent(civ);
        chained.isFollowOtherCivilian = true;
        CharacterCivilianSoldier first = (CharacterCivilianSoldier)Unit("Civ1", "CivilianSoldier", V(0f, 40f), 0f, civ).GetComponent(civ);
        CharacterCivilianSoldier second = (CharacterCivilianSoldier)Unit("Civ2", "CivilianSoldier", V(3f, 42f), 0f, civ).GetComponent(civ);
        second.targetToFollow = first.gameObject;
        first.astarSpeed = second.astarSpeed = 3f;
        new GameObject("Mix", typeof(CivilianSoldierAnimationSpeedMix));
        Host.Seconds(1f);
        Assert.False(first.isFollowing || first.isCivilianTriggerd);
        Assert.NotEqual(first.animation["move"].speed, second.animation["move"].speed);
        s.StartMoving(V(0f, 25f), true, false);
        Host.Seconds(4f);
        Assert.True(first.isFollowing && second.isFollowing && first.isCivilianTriggerd && second.isCivilianTriggerd);
        Assert.True(first.targetToFollow == s.gameObject && second.targetToFollow == first.gameObject);
        s.StartMoving(V(30f, 10f), true, false);
        Host.Seconds(15f);
        Assert.InRange((first.transform.position - s.transform.position).magnitude, 6f, 10f);
        Assert.InRange((second.transform.position - first.transform.position).magnitude, 3f, 6f);
        Assert.False(first.isMoving || second.isMoving);
        Assert.True(chained.targetToFollow != chained.gameObject && (chained.transform.position - s.transform.position).magnitude < 25f);
        Assert.Null(Host.lastException);
    }

    /// <summary>
    /// With three stars set, the maximum is 2 soldiers; the count is 1 with the lead alone and 2
    /// one frame after CallParatrooper. At 3.4 s the paratrooper is still airborne between heights
    /// 5 and 60, and no trooper has spawned. Killing the lead with 1000 damage hands the camera
    /// target to the landed trooper, which has 120 hit points against the model's 100, and the
    /// count falls back to 1. Within 2.5 s the enemy hits it and the tank turret turns within 5° of
    /// it.
    /// </summary>
    [Fact]
    public void CalledParatrooperLandsAsASoldierThatEnemiesTurretsAndCameraTakeUp()
    {
        Scene();
        LevelStatics.SetLevelStars(3);
        PlayerPurchasedStuff.Reset();
        LevelSettings level = Child("Settings", null, Vector3.zero, typeof(LevelSettings)).GetComponent<LevelSettings>();
        level.tag = "Settings";
        level.levelNumber = 1;
        level.canUseSkip = false;
        CharacterSoldier lead = Soldier("S", Vector3.zero);
        Camera cam = LevelStatics.myMainCamera;
        cam.tag = "MainCamera";
        // The camera's follower is off: only its target is asked for, and this scene has no level
        // ground to bound it.
        CameraFollowTarget follow = cam.gameObject.AddComponent<CameraFollowTarget>();
        follow.target = lead.transform;
        follow.enabled = false;
        CharacterEnemyNormal e = Enemy<CharacterEnemyNormal>("E", V(0f, 15f), 180f);
        GameObject tank = Unit("Tank", "Tank", V(-20f, 0f), 0f, typeof(Health));
        TankTurret turret = Child("Turret", tank.transform, Vector3.up, typeof(TankTurret)).GetComponent<TankTurret>();
        turret.tag = "TankTurret";
        turret.shellPrefab = MissionLevel.Prefab("Shell", typeof(AreaDamage));
        // The model trooper is parked 300 units back on z and serves only as the template the
        // paratrooper spawns from.
        CharacterSoldier model = Soldier("Trooper", V(0f, -300f));
        model.hitPoints = 100f;
        GameObject para = Child("Paratrooper", null, Vector3.zero, typeof(Rigidbody), typeof(BoxCollider), typeof(Paratrooper));
        para.tag = "SoldierParatrooper";
        Paratrooper pt = para.GetComponent<Paratrooper>();
        pt.isSoldier = true;
        pt.characterPrefab = model.transform;
        pt.puffPrefab = MissionLevel.Prefab("Puff");
        foreach (string part in new[] { "parachute", "Rider", "Gun" }) Child(part, para.transform, Vector3.zero, typeof(MeshRenderer), typeof(Animation));
        pt.characterTransformInThisPrefab = para.transform.Find("Rider");
        pt.weaponTransformInThisPrefab = para.transform.Find("Gun");
        // Registers the model and the paratrooper under resource paths, in addition to the prefab
        // fields.
        Host.AddResource("Prefabs/Trooper", model.gameObject);
        Host.AddResource("Prefabs/Paratrooper", para);
        Paratroopers calls = features.AddComponent<Paratroopers>();
        calls.paratrooperPrefab = para.transform;
        Host.Seconds(1f);
        Assert.True(calls.GetMaxSoldierCount() == 2 && calls.GetSoldierCount() == 1);
        calls.CallParatrooper(1);
        Host.Frame();
        Assert.Equal(2, calls.GetSoldierCount());
        Host.Seconds(3.4f);
        Assert.True(GameObject.FindGameObjectWithTag("SoldierParatrooper").transform.position.y is > 5f and < 60f && GameObject.Find("Trooper(Clone)") == null);
        lead.HitCharacter(1000f, null, false, Vector3.zero, 0f, 0f, false, CountAreaDamage.DamageType.Normal);
        Host.Seconds(1f);
        CharacterSoldier trooper = GameObject.Find("Trooper(Clone)").GetComponent<CharacterSoldier>();
        Assert.Equal(120f, trooper.hitPoints);
        Assert.True(follow.target == trooper.transform && calls.GetSoldierCount() == 1);
        Host.Seconds(2.5f);
        Assert.True(e.isShooting && trooper.hitPoints < 120f && Facing(turret, trooper) < 5f);
        Assert.Null(Host.lastException);
    }

    /// <summary>
    /// Hit for 10 by the soldier, the grenadier stops shooting and charges. It starts about 44.7
    /// units away at (−20, 40) and a second later is moving and inside 40. The bomber, about 21.2
    /// units out (15 × √2) with yaw 225° facing the origin, blows up within 3 s. The soldier loses
    /// more than 50 hit points, while Buddy, 3 units beside the bomber, is still at 100.
    /// </summary>
    [Fact]
    public void AHitGrenadierChargesItsShooterAndABomberBlowsUpOnItsTrigger()
    {
        Scene();
        var s = Soldier("S", Vector3.zero);
        CharacterEnemyGrenadier g = Enemy<CharacterEnemyGrenadier>("G", V(-20f, 40f), 0f);
        CharacterEnemySuicide bomber = Enemy<CharacterEnemySuicide>("Bomber", V(15f, 15f), 225f);
        Child("SuicideTrigger", bomber.transform, Vector3.up, typeof(SphereCollider), typeof(SuicideTrigger)).collider.isTrigger = true;
        CharacterEnemyNormal buddy = Enemy<CharacterEnemyNormal>("Buddy", V(18f, 15f), 0f);
        Host.Seconds(1f);
        g.HitCharacter(10f, s.transform, true, g.transform.position, 0f, 0f, true, CountAreaDamage.DamageType.Bullet);
        Host.Seconds(1f);
        Assert.True(g.isMoving && !g.isShooting && Vector3.Distance(g.transform.position, s.transform.position) < 40f);
        Host.Seconds(3f);
        Assert.True(bomber == null && s.hitPoints < 450f && buddy.hitPoints == 100f);
        Assert.Null(Host.lastException);
    }

    /// <summary>
    /// The soldier walks from the origin to (0, 30) through a 20 × 1 × 6 water trigger centred at z
    /// 10. At 1.6 s it wades at astarSpeedWater, and by 5.6 s it is out. The prisoner is triggered
    /// and walks its checkpoints, the gate at x −10 and then the exit at (−30, 40), where it ends
    /// within 0.5. The barrack drives from x 40 toward its route point at x 0, stops with x above
    /// 20 and stays put. Its troop clone observes.
    /// </summary>
    [Fact]
    public void SoldiersWadeInWaterFreeAPrisonerAndStopTheBarrackWhichSendsOutTroops()
    {
        Scene();
        var s = Soldier("S", Vector3.zero);
        GameObject water = Box("Water", V(0f, 10f), new Vector3(20f, 1f, 6f));
        water.tag = "Water";
        water.AddComponent<ColliderTriggerMovementSpeed>();
        CharacterCivilian prisoner = Unit("Prisoner", "Civilian", V(0f, 35f), 0f, typeof(CharacterCivilian)).GetComponent<CharacterCivilian>();
        prisoner.checkPoints = new[] { Child("Gate", null, V(-10f, 40f)).transform, Child("Exit", null, V(-30f, 40f)).transform };
        // The troop template is parked 500 back on z with observing off, so an observing
        // Troop(Clone) shows the barrack's troop was switched on.
        CharacterEnemyNormal troop = Enemy<CharacterEnemyNormal>("Troop", V(0f, -500f), 0f);
        troop.isObserving = false;
        Host.AddResource("Prefabs/Troop", troop.gameObject);
        MovingBarrack barrack = Unit("Barrack", "MovingBarrack", V(40f, 30f), 0f, typeof(Health), typeof(MovingBarrack)).GetComponent<MovingBarrack>();
        barrack.route = new[] { Child("RoutePoint", null, V(0f, 30f)).transform };
        barrack.troopPrefab = troop.transform;
        Host.Frame();
        s.StartMoving(V(0f, 30f), true, false);
        Host.Seconds(1.6f);
        Assert.True(s.isWaterWalking && s.GetComponent<NavMeshAgent>().speed == s.astarSpeedWater);
        Host.Seconds(4f);
        Assert.False(s.isWaterWalking);
        Assert.True(prisoner.isCivilianTriggerd && prisoner.isMoving && prisoner.transform.position.x < -1f);
        Vector3 stop = barrack.transform.position;
        Assert.True(stop.x > 20f);
        Host.Seconds(1f);
        Assert.Equal(stop, barrack.transform.position);
        Assert.True(GameObject.Find("Troop(Clone)").GetComponent<CharacterEnemyNormal>().isObserving);
        Host.Seconds(2f);
        Assert.True(Vector3.Distance(V(-30f, 40f), prisoner.transform.position) < 0.5f);
        Assert.Null(Host.lastException);
    }

    /// <summary>
    /// The guard at (10, 20) with yaw 200° starts about 7° off the soldier (the bearing is about
    /// 207°). After 2 s it is shooting and facing within 1°. Killing the soldier and pushing the
    /// guard to (25, 30) sends it back to within 1.5 of its post within 8 s, no longer shooting.
    /// </summary>
    [Fact]
    public void GuardFiresAtASoldierThenWalksBackToItsPost()
    {
        Scene();
        var s = Soldier("S", Vector3.zero);
        CharacterEnemyGuard g = Enemy<CharacterEnemyGuard>("Guard", V(10f, 20f), 200f);
        g.tag = "EnemyGuard";
        Host.Seconds(2f);
        Assert.True(g.isShooting && g.GetSeesEnemy() && Facing(g, s) < 1f && s.hitPoints < 500f);
        s.HitCharacter(1000f, null, false, Vector3.zero, 0f, 0f, false, CountAreaDamage.DamageType.Normal);
        Host.Seconds(1f);
        g.transform.position = V(25f, 30f);
        Host.Seconds(8f);
        Assert.True(!g.isShooting && Vector3.Distance(g.transform.position, V(10f, 20f)) < 1.5f);
        Assert.Null(Host.lastException);
    }

    /// <summary>
    /// From the technical at (0, 5), Near is 12 units away, Far about 20.6 and Gone 40. The turret
    /// aims within 5° of Near and hurts only it; killing Near swings it onto Far. Gone is then
    /// moved to Far's spot, but with the technical's Health at 0 no enemy bullet remains and Gone
    /// keeps its 500.
    /// </summary>
    [Fact]
    public void TechnicalTurretTurnsToTheNearestSoldierFiresBurstsAndStopsWhenTheTechnicalDies()
    {
        Scene();
        var near = Soldier("Near", V(12f, 5f));
        var far = Soldier("Far", V(-20f, 0f));
        var gone = Soldier("Gone", V(-40f, 5f));
        GameObject car = Unit("Technical", "Technical", V(0f, 5f), 0f, typeof(Health));
        TechnicalTurret t = Child("Turret", car.transform, Vector3.up, typeof(TechnicalTurret)).GetComponent<TechnicalTurret>();
        t.tag = "TechnicalTurret";
        t.bulletPrefab = MissionLevel.Prefab("EnemyBullet", typeof(BulletHit));
        Host.Seconds(3f);
        Assert.True(Facing(t, near) < 5f && near.hitPoints < 500f && far.hitPoints == 500f);
        foreach (var dead in new[] { near, far })
        {
            dead.HitCharacter(1000f, null, false, Vector3.zero, 0f, 0f, false, CountAreaDamage.DamageType.Normal);
            Host.Seconds(3f);
            // After Near dies, the turret must face and hit Far; after Far dies, Gone at 40 units
            // must still be unhurt.
            Assert.True(dead == near ? Facing(t, far) < 5f && far.hitPoints < 500f : gone.hitPoints == 500f);
        }
        gone.transform.position = V(-20f, 0f);
        car.GetComponent<Health>().hitPoints = 0f;
        Host.Seconds(3f);
        Assert.True(gone.hitPoints == 500f && GameObject.Find("EnemyBullet(Clone)") == null);
        Assert.Null(Host.lastException);
    }
}
