// The objects of a mission level, built in code the way the level's scene holds them.
using System;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Builds a mission level with the game's own components: the SteamManager, the Settings object
/// (LevelSettings, LevelStart, LevelEndCheck's extraction trigger), an ambient sound, the music, the
/// ground, the main camera (CameraFollowTarget, AudioListenerMaker, CameraZoom), the Features object
/// (SoldierMove, SoldierShoot, CountAreaDamage, Map, Airsupport with the supply drops, and the rest of
/// the support of the HQ shop: SoldierSeparator, Paratroopers), the squad, an enemy and the HUD
/// (InGameButtonsNew with its HQ shop and map menus and their buttons). Prefabs are templates
/// registered as resources.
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

    /// <summary>
    /// Builds the level: levelNumber picks its music and objectives, levelName (default "Level" +
    /// levelNumber) is the scene's name; the squad stands at the origin.
    /// </summary>
    public static MissionLevel Build(int levelNumber, int squadSize = 3, string levelName = null)
    {
        MissionLevel m = new MissionLevel();
        Application.LoadLevel(levelName ?? "Level" + levelNumber);
        new GameObject("SteamManager", typeof(SteamManager));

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
        m.levelEnd.AddComponent<LevelEndCheck>().debriefPrefab = DebriefScreen.Prefab();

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
        SupplyDrops(m.features);
        // The rest of the support that the HQ shop calls in: paratroopers over the squad.
        m.features.AddComponent<SoldierSeparator>();
        m.features.AddComponent<Paratroopers>().paratrooperPrefab = Paratrooper();

        m.hud = BuildHud(m);
        return m;
    }

    /// <summary>
    /// The supply drops on the Features object (Airsupport): for each kind a crate on its parachute
    /// (Airdrop) that frees an ammunition box or a pickup, and the combination crate (AirdropNew)
    /// that frees the HQ shop's shopping cart. Each item has an ObjectiveMarkerTracker for the map.
    /// </summary>
    public static Airsupport SupplyDrops(GameObject features)
    {
        Airsupport airsupport = features.AddComponent<Airsupport>();
        Type[] effect = { typeof(AudioSource), typeof(ParticleEmitter), typeof(ParticleAnimator), typeof(ParticleRenderer) };
        Transform puff = Prefab("LandingPuff", effect);
        Transform splash = Prefab("LandingSplash", effect);
        Transform pickupEffect = Prefab("PickupEffect", typeof(ParticleEmitter), typeof(ParticleAnimator));
        GameObject parachute = Prefab("Parachute", typeof(Animation), typeof(MeshRenderer)).gameObject;
        Func<string, GameObject, GameObject> crate = (name, item) =>
        {
            GameObject g = Box(name, null, Vector3.zero, Vector3.one);
            ((BoxCollider)g.collider).center = new Vector3(0f, 0.5f, 0f);
            g.AddComponent<Rigidbody>();
            Airdrop airdrop = g.AddComponent<Airdrop>();
            airdrop.parachutePrefab = parachute;
            airdrop.collectibleItemPrefab = item;
            airdrop.puffPrefab = puff;
            airdrop.splashPrefab = splash;
            Host.AddResource("Prefabs/" + name, g);
            return g;
        };
        Func<string, Type, GameObject> pickup = (name, type) =>
        {
            GameObject g = Box(name, null, Vector3.zero, new Vector3(1.5f, 1f, 1.5f));
            g.collider.isTrigger = true;
            g.AddComponent<MeshRenderer>();
            Child("Glow", g.transform, Vector3.zero, typeof(ParticleEmitter));
            Child("ObjectiveMarkerTracker", g.transform, Vector3.zero);
            g.AddComponent(type);
            Host.AddResource("Prefabs/" + name, g);
            return g;
        };
        GameObject box = pickup("GrenadeBox", typeof(Ammunition));
        Ammo(box, Ammunition.AmmunitionType.Grenade, 5, pickupEffect);
        airsupport.AirsupportGrenade = crate("AirsupportGrenade", box);
        box = pickup("RocketBox", typeof(Ammunition));
        Ammo(box, Ammunition.AmmunitionType.Bazooka, 3, pickupEffect);
        airsupport.AirsupportBazooka = crate("AirsupportBazooka", box);
        box = pickup("AirStrikeBox", typeof(Ammunition));
        Ammo(box, Ammunition.AmmunitionType.AirStrike, 1, pickupEffect);
        airsupport.airsupportAirStrike = crate("AirsupportAirStrike", box);
        airsupport.AirsupportMedpack = crate("AirsupportMedpack", Pickup(pickup("Medipack", typeof(Drop)), ItemBase.ItemName.Medipack, "NOTIFICATION_MEDIPACK", pickupEffect));
        airsupport.airsupportSpeedBoost = crate("AirsupportSpeedBoost", Pickup(pickup("SpeedBoost", typeof(Drop)), ItemBase.ItemName.SpeedBoost, "NOTIFICATION_SPEED_BOOST", pickupEffect));

        GameObject combination = Box("CombinationCrate", null, Vector3.zero, Vector3.one);
        ((BoxCollider)combination.collider).center = new Vector3(0f, 0.5f, 0f);
        combination.AddComponent<Rigidbody>();
        AirdropNew crateNew = combination.AddComponent<AirdropNew>();
        crateNew.puffPrefab = puff;
        crateNew.splashPrefab = splash;
        crateNew.parachute = Child("Parachute", combination.transform, new Vector3(0f, 13f, 0f), typeof(Animation), typeof(MeshRenderer));
        crateNew.item = Box("SupplyCrate", combination.transform, Vector3.zero, new Vector3(1.5f, 1f, 1.5f));
        crateNew.item.collider.isTrigger = true;
        crateNew.item.AddComponent<MeshRenderer>();
        AirdropItem supplies = crateNew.item.AddComponent<AirdropItem>();
        supplies.effect = pickupEffect;
        supplies.collectedAudio = new AudioClip { name = "SupplyCollected" };
        crateNew.particleEffect = Child("Smoke", crateNew.item.transform, Vector3.zero, typeof(ParticleSystem));
        Host.AddResource("Prefabs/CombinationCrate", combination);
        airsupport.combinationDrop = combination;
        return airsupport;
    }

    static GameObject Pickup(GameObject box, ItemBase.ItemName item, string textKey, Transform effect)
    {
        Drop drop = box.GetComponent<Drop>();
        drop.item = item;
        drop.notificationTextKey = textKey;
        drop.effectPrefab = effect;
        drop.collectedAudio = new AudioClip { name = box.name + "Collected" };
        return box;
    }

    static void Ammo(GameObject box, Ammunition.AmmunitionType type, int count, Transform effect)
    {
        Ammunition ammunition = box.GetComponent<Ammunition>();
        ammunition.ammunitionType = type;
        ammunition.ammunitionCount = count;
        ammunition.effectPrefab = effect;
        ammunition.collectedAudio = new AudioClip { name = box.name + "Collected" };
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

    /// <summary>
    /// A paratrooper on his parachute, the rider and his gun drawn under it: he falls, lands in the
    /// supply drops' dust or splash and becomes a soldier of the squad.
    /// </summary>
    static Transform Paratrooper()
    {
        GameObject g = Box("Paratrooper", null, Vector3.zero, Vector3.one);
        ((BoxCollider)g.collider).center = new Vector3(0f, 0.5f, 0f);
        g.tag = "SoldierParatrooper";
        g.AddComponent<Rigidbody>();
        Paratrooper paratrooper = g.AddComponent<Paratrooper>();
        paratrooper.isSoldier = true;
        paratrooper.puffPrefab = ((GameObject)Resources.Load("Prefabs/LandingPuff")).transform;
        paratrooper.splashPrefab = ((GameObject)Resources.Load("Prefabs/LandingSplash")).transform;
        Child("parachute", g.transform, new Vector3(0f, 3f, 0f), typeof(Animation), typeof(MeshRenderer));
        paratrooper.characterTransformInThisPrefab = Child("Rider", g.transform, Vector3.zero, typeof(MeshRenderer)).transform;
        paratrooper.weaponTransformInThisPrefab = Child("Gun", g.transform, Vector3.zero, typeof(MeshRenderer)).transform;
        paratrooper.characterPrefab = Soldier("ParatrooperSoldier", Vector3.zero, -1).transform;
        Host.AddResource("Prefabs/ParatrooperSoldier", paratrooper.characterPrefab);
        Host.AddResource("Prefabs/Paratrooper", g);
        return g.transform;
    }

    /// <summary>An enemy rifleman, on the watch, with his click collider, attack marker, blink and health bar.</summary>
    public static CharacterEnemy Enemy(string name, Vector3 position)
    {
        GameObject g = Box(name, null, position, new Vector3(1f, 2f, 1f));
        ((BoxCollider)g.collider).center = new Vector3(0f, 1f, 0f);
        g.tag = "Enemy";
        g.AddComponent<MeshRenderer>();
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
        camera.transform.position = new Vector3(0f, 0f, -1010f);

        // The HUD sits behind the level, its camera centred on y = 0 as the map's markers expect;
        // it hides its menus before they start, so they start at their hidden positions.
        GameObject hud = new GameObject("InGameButtons");
        hud.tag = "InGameButtons";
        hud.transform.position = new Vector3(0f, 0f, -1000f);
        m.buttons = hud.AddComponent<InGameButtonsNew>();
        GameObject pause = Child("PauseMenu", hud.transform, Vector3.zero, typeof(InGameMenuNew));
        BuildShop(pause.GetComponent<InGameMenuNew>(), pause.AddComponent<PauseMenu>(), m.hudCamera);
        GameObject map = Child("MapMenu", hud.transform, Vector3.zero, typeof(UIActionBtn));
        InGameMapMenu mapMenu = map.AddComponent<InGameMapMenu>();
        Wire(mapMenu, map.transform, m.hudCamera);
        Child("Indicator", mapMenu.firstMainObjectiveText, Vector3.zero, typeof(MeshRenderer));
        Child("Indicator", mapMenu.firstBonusObjectiveText, Vector3.zero, typeof(MeshRenderer));
        mapMenu.mapTextureTransform.gameObject.AddComponent<BoxCollider>();
        mapMenu.backHighLight.renderer.enabled = false;
        mapMenu.intelPackText.parent = Button("IntelPackButton", map.transform, mapMenu, "IntelPackButton").transform;
        Button("IntelPackInfoButton", map.transform, mapMenu, "IntelPackInfoButton");
        Button("OptionsButton", map.transform, mapMenu, "OpenOptions");
        Button("BackButton", map.transform, mapMenu, "CloseMapButton");
        MapMarkerSpawner markers = Child("ObjectMarkers", hud.transform, Vector3.zero, typeof(MapMarkerSpawner)).GetComponent<MapMarkerSpawner>();
        markers.extractionMarkerPrefab = Prefab("ExtractionMarker", typeof(MeshRenderer));
        markers.hudCamera = m.hudCamera;
        m.buttons.pauseMenu = pause.transform;
        m.buttons.mapMenu = map.transform;
        m.buttons.pauseMenuAdapter = Adapter(pause);
        m.buttons.mapMenuAdapter = Adapter(map);
        Wire(m.buttons, hud.transform, m.hudCamera);
        Transform[] hudButtons = { m.buttons.hqButton, m.buttons.mapButton, m.buttons.grenadeButton, m.buttons.bazookaButton, m.buttons.airstrikeButton };
        string[] clicks = { "HqButtonClicked", "MapButtonClicked", "GranadeButtonClicked", "BazookaButtonClicked", "AirStrikeButtonClicked" };
        for (int i = 0; i < hudButtons.Length; i++)
        {
            hudButtons[i].GetComponent<UIButton>().scriptWithMethodToInvoke = m.buttons;
            hudButtons[i].GetComponent<UIButton>().methodToInvoke = clicks[i];
        }
        Child("HQReminder", m.buttons.hqButton, Vector3.zero, typeof(MeshRenderer), typeof(HQReminder));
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

    /// <summary>
    /// The HQ shop: a slot for each item it sells (the item, minus and info buttons, the count in
    /// the cart and the price), the command points, the cart's total, the item's description, the
    /// buy, back and abandon buttons and the boot camp's highlights.
    /// </summary>
    static void BuildShop(InGameMenuNew shop, PauseMenu pauseMenu, Camera renderCamera)
    {
        ItemBase.ItemName[] items = { ItemBase.ItemName.Paratrooper, ItemBase.ItemName.Medipack, ItemBase.ItemName.Intelpack,
            ItemBase.ItemName.Grenade, ItemBase.ItemName.Bazooka, ItemBase.ItemName.AirStrike, ItemBase.ItemName.SpeedBoost };
        for (int i = 0; i < items.Length; i++)
        {
            GameObject slot = Child(items[i] + "Slot", shop.transform, new Vector3(i * 2f - 6f, 1f, 0f));
            InGameMenuItemButtonNew item = Button("Item", slot.transform, null, "OnClick").gameObject.AddComponent<InGameMenuItemButtonNew>();
            InGameMenuItemMinusButton minus = Button("Minus", slot.transform, null, "OnClick").gameObject.AddComponent<InGameMenuItemMinusButton>();
            InGameMenuItemInfoButton info = Button("Info", slot.transform, null, "OnClick").gameObject.AddComponent<InGameMenuItemInfoButton>();
            item.itemName = minus.itemName = info.itemName = items[i];
            item.InGameMenu = minus.InGameMenu = info.InGameMenu = shop.transform;
            item.GetComponent<UIButton>().scriptWithMethodToInvoke = item;
            minus.GetComponent<UIButton>().scriptWithMethodToInvoke = minus;
            info.GetComponent<UIButton>().scriptWithMethodToInvoke = info;
            Child("Count", slot.transform, Vector3.zero, typeof(SpriteText));
            Child("Price", slot.transform, Vector3.zero, typeof(SpriteText));
        }
        Wire(shop, shop.transform, renderCamera);
        shop.buyButton.GetComponent<UIButton>().scriptWithMethodToInvoke = shop;
        shop.buyButton.GetComponent<UIButton>().methodToInvoke = "BuyButton";
        shop.bazookaHighLight.renderer.enabled = shop.buyHighLight.renderer.enabled = shop.backHighLight.renderer.enabled = false;
        Button("BackButton", shop.transform, shop, "CloseHqButton");
        Button("AbandonButton", shop.transform, pauseMenu, "AbandonMission");
        pauseMenu.planeFlybyAudio = new AudioClip { name = "PlaneFlyby" };
    }

    /// <summary>A button that calls method on script when clicked.</summary>
    static UIButton Button(string name, Transform parent, MonoBehaviour script, string method)
    {
        UIButton button = Child(name, parent, Vector3.zero, typeof(MeshRenderer), typeof(UIActionBtn)).GetComponent<UIButton>();
        button.scriptWithMethodToInvoke = script;
        button.methodToInvoke = method;
        return button;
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

    public static GameObject Child(string name, Transform parent, Vector3 localPosition, params Type[] components)
    {
        GameObject g = new GameObject(name, components);
        g.transform.parent = parent;
        g.transform.localPosition = localPosition;
        return g;
    }

    public static GameObject Box(string name, Transform parent, Vector3 position, Vector3 size)
    {
        GameObject g = new GameObject(name);
        g.transform.parent = parent;
        g.transform.position = position;
        g.AddComponent<BoxCollider>().size = size;
        return g;
    }
}
