// The objects of a mission level, built in code the way the level's scene holds them.
using System;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Builds a mission level with the game's own components: the Settings object (LevelSettings,
/// LevelStart, LevelEndCheck's extraction trigger), an ambient sound, the music, the ground, the
/// main camera (CameraFollowTarget, AudioListenerMaker, CameraZoom), the Features object
/// (SoldierMove, SoldierShoot, CountAreaDamage, Map), the squad, an enemy and the HUD
/// (InGameButtonsNew with its HQ and map menus). Prefabs are templates registered as resources.
/// </summary>
public class MissionLevel
{
    public GameObject settings, ambient, music, mainCamera, features, hud, levelEnd;
    public CharacterSoldier[] soldiers;
    public CharacterEnemy enemy;
    public SoldierMove soldierMove;
    public SoldierShoot soldierShoot;
    public CameraFollowTarget cameraFollow;
    public InGameButtonsNew buttons;
    public Camera hudCamera;

    /// <summary>Builds the level: levelNumber picks its music and objectives; the squad stands at the origin.</summary>
    public static MissionLevel Build(int levelNumber, int squadSize = 3)
    {
        MissionLevel m = new MissionLevel();
        Application.LoadLevel("Level" + levelNumber);

        GameObject ground = Box("LevelGround", null, new Vector3(0f, -0.5f, 0f), new Vector3(1000f, 1f, 1000f));
        ground.tag = "Terrain";
        ground.layer = LayerMask.NameToLayer("Ground");

        m.settings = new GameObject("Settings");
        m.settings.tag = "Settings";
        LevelSettings levelSettings = m.settings.AddComponent<LevelSettings>();
        levelSettings.levelNumber = levelNumber;
        levelSettings.fogType = LevelSettings.FogType.DayDesert;
        levelSettings.skipButton = Prefab("SkipButton", typeof(UIButton)).gameObject;
        m.settings.AddComponent<LevelStart>();

        m.levelEnd = Box("LevelEnd", null, new Vector3(0f, 1f, 80f), new Vector3(8f, 2f, 8f));
        m.levelEnd.tag = "LevelEnd";
        m.levelEnd.collider.isTrigger = true;
        m.levelEnd.AddComponent<LevelEndCheck>();

        m.ambient = new GameObject("Ambient", typeof(AudioSource));
        m.ambient.tag = "Ambient";
        m.ambient.audio.volume = 0.8f;

        m.music = new GameObject("Music", typeof(AudioSource), typeof(LevelMusic));
        m.music.tag = "LevelMusic";

        m.soldiers = new CharacterSoldier[squadSize];
        for (int i = 0; i < squadSize; i++)
        {
            m.soldiers[i] = Soldier("Soldier" + i, new Vector3(i * 3f, 0f, 0f), i);
        }
        m.enemy = Enemy("Enemy", new Vector3(0f, 0f, 30f));

        m.mainCamera = new GameObject("Main Camera", typeof(Camera));
        m.mainCamera.tag = "MainCamera";
        m.mainCamera.camera.fieldOfView = 30f;
        m.mainCamera.transform.position = new Vector3(0f, 75f, -110f);
        m.cameraFollow = m.mainCamera.AddComponent<CameraFollowTarget>();
        m.cameraFollow.target = m.soldiers[0].transform;
        GameObject boundsTest = Prefab("LevelBoundsTestCollider", typeof(BoxCollider)).gameObject;
        ((BoxCollider)boundsTest.collider).size = new Vector3(1000f, 0.1f, 1000f);
        boundsTest.layer = LayerMask.NameToLayer("SoldierBullets");
        m.cameraFollow.levelBoundsTestCollider = boundsTest;
        AudioListenerMaker listenerMaker = m.mainCamera.AddComponent<AudioListenerMaker>();
        listenerMaker.audioListenerPrefab = Prefab("AudioListener", typeof(AudioListener));
        m.mainCamera.AddComponent<CameraZoom>();

        m.features = new GameObject("Features");
        m.features.tag = "Features";
        m.soldierMove = m.features.AddComponent<SoldierMove>();
        m.soldierMove.colliderObjectivesNearMovingVehicleStartPoint = new Transform[0];
        m.soldierMove.gotoPrefab = Prefab("GotoIndicator");
        m.soldierShoot = m.features.AddComponent<SoldierShoot>();
        m.soldierShoot.specialWeaponMeterPrefab = Prefab("SpecialWeaponMeter", typeof(GUITexture));
        m.soldierShoot.airStrikeHitPositionIndicator = Prefab("AirStrikeIndicator", typeof(ParticleEmitter));
        Transform shell = Prefab("AirStrikeShell", typeof(AudioSource), typeof(AreaDamage));
        shell.GetComponent<AreaDamage>().damageType = CountAreaDamage.DamageType.SoldierAirStrike;
        m.soldierShoot.airStrikeAmmoPrefab = shell;
        m.soldierShoot.shootYell = Prefab("ShootYell", typeof(AudioSource));
        m.soldierShoot.coverYell = Prefab("CoverYell", typeof(AudioSource));
        m.features.AddComponent<CountAreaDamage>();
        m.features.AddComponent<Map>();

        m.hud = BuildHud(m);
        return m;
    }

    /// <summary>A soldier of the squad with his rank badge, health bar, healing sparkle and barrel camera.</summary>
    public static CharacterSoldier Soldier(string name, Vector3 position, int id)
    {
        GameObject g = Box(name, null, position, new Vector3(1f, 2f, 1f));
        ((BoxCollider)g.collider).center = new Vector3(0f, 1f, 0f);
        g.tag = "Soldier";
        g.layer = LayerMask.NameToLayer("Soldiers");
        g.AddComponent<Animation>();
        g.AddComponent<NavMeshAgent>();
        g.AddComponent<SoldierStatics>().SetID(id);
        CharacterSoldier soldier = g.AddComponent<CharacterSoldier>();
        soldier.bulletPrefab = Prefab("SoldierBullet", typeof(BulletHit));
        soldier.grenadePrefab = Prefab("Grenade", typeof(AreaDamage));
        Transform rocket = Prefab("BazookaRocket", typeof(AreaDamage));
        rocket.GetComponent<AreaDamage>().damageType = CountAreaDamage.DamageType.Bazooka;
        soldier.bazookaPrefab = rocket;
        Transform bar = HealthBarOf(g.transform);
        Child("HealthParticle", g.transform, Vector3.up * 2f, typeof(ParticleEmitter), typeof(HealthParticle));
        GameObject badge = Child("RankIndicator", g.transform, Vector3.zero);
        RankIndicator rank = badge.AddComponent<RankIndicator>();
        rank.rankIndicator = Prefab("RankBadge", typeof(GUITexture));
        rank.healthBar = bar;
        GameObject barrel = Child("BarrelCamera", g.transform, Vector3.up * 1.5f, typeof(Camera));
        barrel.AddComponent<BarrelCamera>();
        return soldier;
    }

    /// <summary>An enemy rifleman, on the watch, with his click collider, attack marker, blink and health bar.</summary>
    public static CharacterEnemy Enemy(string name, Vector3 position)
    {
        GameObject g = Box(name, null, position, new Vector3(1f, 2f, 1f));
        ((BoxCollider)g.collider).center = new Vector3(0f, 1f, 0f);
        g.tag = "Enemy";
        g.AddComponent<Animation>();
        g.AddComponent<NavMeshAgent>();
        CharacterEnemy enemy = g.AddComponent<CharacterEnemyNormal>();
        enemy.isObserving = true;
        enemy.isAutoShootingOn = true;
        enemy.bulletPrefab = Prefab("EnemyBullet", typeof(BulletHit));
        GameObject click = Box("EnemyCollider", g.transform, position + new Vector3(0f, 1.5f, 0f), new Vector3(2f, 3f, 2f));
        click.tag = "EnemyCollider";
        click.layer = LayerMask.NameToLayer("RaycastColliders");
        g.AddComponent<AttackIndicator>().attackIndicatorPlane = Prefab("AttackIndicatorPlane", typeof(MeshRenderer));
        g.AddComponent<Blink>();
        HealthBarOf(g.transform);
        return enemy;
    }

    /// <summary>
    /// The HUD: InGameButtonsNew with its buttons, ammunition counts, hints and timer, the HQ menu
    /// and the map menu; the buttons are drawn by an orthographic camera of their own.
    /// </summary>
    static GameObject BuildHud(MissionLevel m)
    {
        GameObject camera = new GameObject("HUDCamera", typeof(Camera));
        m.hudCamera = camera.camera;
        m.hudCamera.orthographic = true;
        camera.transform.position = new Vector3(0f, -1000f, -10f);

        GameObject hud = new GameObject("InGameButtons");
        hud.tag = "InGameButtons";
        hud.transform.position = new Vector3(0f, -1000f, 0f);
        GameObject pause = Child("PauseMenu", hud.transform, Vector3.zero, typeof(InGameMenuNew));
        GameObject map = Child("MapMenu", hud.transform, Vector3.zero, typeof(UIActionBtn));
        InGameMapMenu mapMenu = map.AddComponent<InGameMapMenu>();
        Wire(mapMenu, map.transform, m.hudCamera);
        Child("Indicator", mapMenu.firstMainObjectiveText, Vector3.zero, typeof(MeshRenderer));
        Child("Indicator", mapMenu.firstBonusObjectiveText, Vector3.zero, typeof(MeshRenderer));
        mapMenu.mapTextureTransform.gameObject.AddComponent<BoxCollider>();
        Child("ObjectMarkers", hud.transform, Vector3.zero, typeof(MapMarkerSpawner));
        // The menus take their shown positions before the HUD hides them.
        m.buttons = hud.AddComponent<InGameButtonsNew>();
        m.buttons.pauseMenu = pause.transform;
        m.buttons.mapMenu = map.transform;
        m.buttons.pauseMenuAdapter = Adapter(pause);
        m.buttons.mapMenuAdapter = Adapter(map);
        Wire(m.buttons, hud.transform, m.hudCamera);
        // The weapon buttons sit at the bottom right of the HUD camera's view.
        m.buttons.grenadeButton.localPosition = new Vector3(6f, -4f, 0f);
        m.buttons.bazookaButton.localPosition = new Vector3(7f, -4f, 0f);
        m.buttons.airstrikeButton.localPosition = new Vector3(8f, -4f, 0f);
        return hud;
    }

    /// <summary>
    /// Fills every empty Transform, GameObject, Renderer, SpriteText and AudioClip field of a HUD
    /// script with a child named after the field, drawn as a button or text by the camera.
    /// </summary>
    static void Wire(MonoBehaviour script, Transform parent, Camera renderCamera)
    {
        foreach (FieldInfo f in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            Type t = f.FieldType;
            bool wanted = t == typeof(Transform) || t == typeof(GameObject) || t == typeof(Renderer)
                || t == typeof(SpriteText) || t == typeof(AudioClip);
            if (!wanted || f.GetValue(script) as UnityEngine.Object != null)
            {
                continue;
            }
            if (t == typeof(AudioClip))
            {
                f.SetValue(script, new AudioClip { name = f.Name });
                continue;
            }
            GameObject g = Child(f.Name, parent, Vector3.zero, typeof(MeshRenderer), typeof(SpriteText), typeof(UIActionBtn));
            g.GetComponent<UIActionBtn>().renderCamera = renderCamera;
            g.GetComponent<SpriteText>().renderCamera = renderCamera;
            object value = t == typeof(Transform) ? g.transform : t == typeof(GameObject) ? g
                : t == typeof(Renderer) ? (object)g.renderer : g.GetComponent<SpriteText>();
            f.SetValue(script, value);
        }
    }

    /// <summary>The gamepad navigation of a menu, off until the menu opens.</summary>
    static MenuAdapter Adapter(GameObject menu)
    {
        MenuAdapter adapter = menu.AddComponent<TransitioningMenuAdapter>();
        adapter.enabled = false;
        return adapter;
    }

    static Transform HealthBarOf(Transform unit)
    {
        GameObject bar = Child("HealthBar", unit, Vector3.up * 2.5f);
        HealthBar healthBar = bar.AddComponent<HealthBar>();
        healthBar.bar = Child("Bar", bar.transform, Vector3.zero, typeof(MeshRenderer)).transform;
        return bar.transform;
    }

    /// <summary>A template object registered as the resource "Prefabs/name", copied by Instantiate.</summary>
    public static Transform Prefab(string name, params Type[] components)
    {
        GameObject g = new GameObject(name, components);
        Host.AddResource("Prefabs/" + name, g);
        return g.transform;
    }

    static GameObject Child(string name, Transform parent, Vector3 localPosition, params Type[] components)
    {
        GameObject g = new GameObject(name, components);
        g.transform.parent = parent;
        g.transform.localPosition = localPosition;
        return g;
    }

    static GameObject Box(string name, Transform parent, Vector3 position, Vector3 size)
    {
        GameObject g = new GameObject(name);
        g.transform.parent = parent;
        g.transform.position = position;
        g.AddComponent<BoxCollider>().size = size;
        return g;
    }
}
