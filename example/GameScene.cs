// The host's part: what the game's Unity scene would hold, built as the editor would load it.
// Every object is wired while inactive, then all are switched on together. Art is blank.
using System.Collections.Generic;
using DynamicFogAndMist;
using PathologicalGames;
using RootMotion.FinalIK;
using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;
using UnityStandardAssets.ImageEffects;

public class GameScene
{
    /// <summary>
    /// Unity's built-in UI layer. The game camera's mask leaves it out and the UI camera's mask
    /// holds only it.
    /// </summary>
    public const int UILayer = 5;

    public GlobalController Global;
    public GameController Game;
    public PlayerController Player;
    public AISpawner AISpawner;
    public PropsSpawner PropsSpawner;
    public WaypointManager Waypoints;
    public SettingsManager Settings;
    public IngameStoreManager Store;
    public UIWindow Tutorial;
    public Camera GameCamera;

    /// <summary>
    /// Holds only objects made without a parent. Children are not listed, because they stay
    /// inactive in the hierarchy for as long as their root is inactive.
    /// </summary>
    readonly List<GameObject> roots = new List<GameObject>();

    /// <summary>
    /// Deactivates a root before any component is added to it. A child keeps its own active flag
    /// and waits on its root. SetParent with false keeps local values, so x, y and z are offsets
    /// from the parent (world position for a root).
    /// </summary>
    GameObject Add(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
    {
        var go = new GameObject(name);
        if (parent == null)
        {
            go.SetActive(false);
            roots.Add(go);
        }
        go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    /// <summary>
    /// Registers a template in a named pool. The four pools are created at the top of Build, before
    /// any Prefab call.
    /// </summary>
    static GameObject Prefab(string pool, string name, int layer = 0)
    {
        var go = new GameObject(name) { layer = layer };
        PoolManager.Pools[pool].AddPrefab(go);
        return go;
    }

    /// <summary>A flash that fades and returns to its pool.</summary>
    static void Effect(string pool, string name)
    {
        var go = Prefab(pool, name);
        // PoolDespawn sends the effect back to the same pool it was spawned from, one second
        // later.
        var despawn = go.AddComponent<PoolDespawn>();
        despawn.PoolName = pool;
        despawn.DespawnDelay = 1f;
        go.AddComponent<LightFade>().light = go.AddComponent<Light>();
    }

    public static GameScene Build()
    {
        var scene = new GameScene();
        // These must include every pool that Prefab, Effect and the spawners name.
        foreach (var pool in new[] { "HUD", "PropsPool", "CharacterPool", "GamePool" })
            SpawnPool.Create(pool);

        var controllers = scene.Add("Controllers");
        scene.Global = controllers.AddComponent<GlobalController>();
        controllers.AddComponent<SocialController>();
        var game = scene.Game = controllers.AddComponent<GameController>();
        controllers.AddComponent<MissionsManager>();
        var supplies = controllers.AddComponent<IngameSupplyManager>();
        // Makes three labels. IngameSupplyManager writes supply id n into slot n - 1, so only
        // supply ids 1 to 3 have a slot.
        for (int i = 0; i < 3; i++)
            supplies.SupplySlots.Add(scene.Add("SupplySlot" + (i + 1), controllers.transform).AddComponent<UILabel>());
        game.AnnouncerManager = controllers.AddComponent<AnnouncerManager>();
        game.AnnouncerManager.AnnouncementLabel = scene.Add("Announcement", controllers.transform).AddComponent<UILabel>();

        // The game camera looks straight down on the waypoint grid; the UI camera draws the HUD layer.
        var camera = scene.Add("GameCamera", null, 0, 40, 0);
        camera.transform.rotation = Quaternion.Euler(90, 0, 0);
        game.mainCamera = scene.GameCamera = camera.AddComponent<Camera>();
        // ~(1 << 5) sets every bit but bit 5, so the game camera draws all layers except UI.
        scene.GameCamera.cullingMask = ~(1 << UILayer);
        camera.AddComponent<DynamicFog>();
        camera.AddComponent<VignetteAndChromaticAberration>();
        var uiCamera = scene.Add("UICamera").AddComponent<Camera>();
        uiCamera.orthographic = true;
        // 1 << 5 = 32, the UI layer's bit alone.
        uiCamera.cullingMask = 1 << UILayer;
        // Enemy and prop markers are spawned under this object. A child does not take its layer
        // from its parent, so the marker prefabs get UILayer themselves.
        game.hudParentGo = scene.Add("HUD");
        game.hudParentGo.layer = UILayer;

        // A 5 x 5 grid of waypoints 10 m apart, each linked to its neighbours.
        game.waypointManager = scene.Waypoints = scene.Add("Waypoints").AddComponent<WaypointManager>();
        var grid = new WaypointNode[5, 5];
        for (int i = 0; i < 5; i++)
            for (int j = 0; j < 5; j++)
            {
                // i and j run 0 to 4, which gives x and z from -20 to 20 in 10 m steps. For
                // example, "Waypoint" + 2 + 3 names Waypoint23, which sits at (0, 0, 10).
                var node = grid[i, j] = scene.Add("Waypoint" + i + j, scene.Waypoints.transform, i * 10 - 20, 0, j * 10 - 20).AddComponent<WaypointNode>();
                scene.Waypoints.Waypoints.Add(node);
                // Linking only to the node before in each direction makes every edge once, and
                // Link adds both ways. A corner node ends with 2 links, an edge node with 3 and an
                // inner node with 4.
                if (i > 0) Link(node, grid[i - 1, j]);
                if (j > 0) Link(node, grid[i, j - 1]);
            }

        var player = scene.Add("Player");
        player.tag = "Player";
        // A child placed 1.5 m up and 10 m ahead in the player's local space.
        scene.Add("CameraLookTransform", player.transform, 0, 1.5f, 10);
        player.AddComponent<Animator>();
        player.AddComponent<Weapon>();
        player.AddComponent<AimIK>();
        var shield = player.AddComponent<PlayerShield>();
        shield.ForceFieldRoot = scene.Add("ForceField", player.transform);
        shield.ForceFieldMat = new Material();
        player.AddComponent<ThirdPersonCharacter>();
        player.AddComponent<Collider>();
        game.Player = scene.Player = player.AddComponent<PlayerController>();

        var spawners = scene.Add("Spawners");
        game.AISpawner = scene.AISpawner = spawners.AddComponent<AISpawner>();
        // Both spawners share the one player and waypoint graph. GameController keeps references
        // to them so it can start, pause, resume and stop spawning.
        scene.AISpawner.Player = scene.Player;
        scene.AISpawner.waypointManager = scene.Waypoints;
        game.PropsSpawner = scene.PropsSpawner = spawners.AddComponent<PropsSpawner>();
        scene.PropsSpawner.Player = scene.Player;
        scene.PropsSpawner.waypointManager = scene.Waypoints;

        scene.Tutorial = scene.Add("TutorialWindow").AddComponent<UIWindow>();
        scene.Tutorial.WindowId = DialogController.TUTORIAL_CLICK;

        // AddSettings reads GameCamera, so it must run after the camera is made.
        scene.AddSettings();
        scene.AddStore();

        foreach (var name in new[] { "Alien1", "Alien2" })
        {
            // The AimPoint child is made directly and not through Add, so it stays with its
            // template. Weapon spawns HitFx at this point, 1.2 m above the enemy's origin.
            var alien = Prefab("CharacterPool", name);
            var aimPoint = new GameObject("AimPoint");
            aimPoint.transform.SetParent(alien.transform, false);
            aimPoint.transform.localPosition = new Vector3(0, 1.2f, 0);
            alien.AddComponent<AIController>().AimPoint = aimPoint.transform;
        }
        // The marker sits on the UI layer because AIHudFollow finds its camera with
        // FindCameraForLayer on its own layer.
        var enemyHud = Prefab("HUD", "EnemyHud", UILayer);
        enemyHud.AddComponent<AIHudFollow>().image = enemyHud.AddComponent<UISprite>();
        Effect("CharacterPool", "AlienSpawnFx");
        Effect("GamePool", "HitFx");
        Prop<ArtifactProp>("Artifact1", "ArtifactHud");
        // Artifact2 reuses the ArtifactHud prefab already registered for Artifact1, so it passes
        // null and no second marker prefab is made.
        Prop<ArtifactProp>("Artifact2", null);
        Prop<HpProp>("HpProp", "HpHud");
        Prop<LootProp>("LootProp", "LootHud");
        foreach (var name in new[] { "ArtifactPickup", "HpPickup", "LootPickup" })
            Effect("PropsPool", name);

        // Roots wake in the order they were added: Controllers, GameCamera, UICamera, HUD,
        // Waypoints, Player, Spawners, TutorialWindow, Menus, Store. This means GlobalController's
        // Awake loads the data and profile before any later root wakes.
        foreach (var root in scene.roots) root.SetActive(true);
        return scene;
    }

    /// <summary>A prop the player picks up by walking into it, and its HUD marker (if not made yet).</summary>
    static void Prop<T>(string name, string hudName) where T : MonoBehaviour, new()
    {
        var prop = Prefab("PropsPool", name);
        prop.AddComponent<T>();
        prop.AddComponent<MapMarker>();
        // A trigger with a 2 m radius, so the player picks up the prop by overlapping it rather
        // than colliding with it.
        var trigger = prop.AddComponent<Collider>();
        trigger.isTrigger = true;
        trigger.radius = 2f;
        // A null hudName means an earlier call has already registered the marker prefab this prop
        // uses.
        if (hudName == null) return;
        var hud = Prefab("HUD", hudName, UILayer);
        hud.AddComponent<PropsHudFollow>().image = hud.AddComponent<UISprite>();
    }

    static void Link(WaypointNode a, WaypointNode b)
    {
        // Links go both ways, so GetNextWaypoint can lead back along any edge.
        a.Links.Add(b);
        b.Links.Add(a);
    }

    /// <summary>The main-menu and in-game toggles, wired to the settings handlers as in the inspector.</summary>
    void AddSettings()
    {
        var menus = Add("Menus");
        Settings = menus.AddComponent<SettingsManager>();
        Settings.GameCamera = GameCamera.gameObject;
        // Every toggle is another UIToggle on the one Menus object. Toggles with the same nonzero
        // group act as one choice: group 1 is the main-menu quality and group 2 the in-game
        // quality. The mute toggles use group 0, which NGUI treats as ungrouped.
        UIToggle Toggle(int group, System.Action onChange)
        {
            var toggle = menus.AddComponent<UIToggle>();
            toggle.group = group;
            toggle.onChange.Add(onChange);
            return toggle;
        }
        Settings.MAudio = Toggle(0, Settings.MuteAudio);
        Settings.LowQ = Toggle(1, Settings.SetQuality);
        Settings.MediumQ = Toggle(1, Settings.SetQuality);
        Settings.HighQ = Toggle(1, Settings.SetQuality);
        Settings.IgMAudio = Toggle(0, Settings.IgMuteAudio);
        Settings.IgLowQ = Toggle(2, Settings.SetIgQuality);
        Settings.IgMediumQ = Toggle(2, Settings.SetIgQuality);
        Settings.IgHighQ = Toggle(2, Settings.SetIgQuality);
    }

    void AddStore()
    {
        Store = Add("Store").AddComponent<IngameStoreManager>();
        // StoreGrid is a child of Store, so it becomes active with the Store root.
        Store.StoreGrid = Add("StoreGrid", Store.transform).AddComponent<UIGrid>();
        var item = new GameObject("StoreItem");
        // The template is kept inactive and out of roots, so Build never switches it on.
        item.SetActive(false);
        // StoreItem.Init writes the supply's localized name into this label.
        item.AddComponent<StoreItem>().NameLabel = item.AddComponent<UILabel>();
        Store.StoreItemPrefab = item;
    }
}
