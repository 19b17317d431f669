/*
 * Builds each scene's objects in code when the scene manager reports a load, chosen by scene name,
 * so Load only forwards to the engine. The builders make objects with Make, Box and Label, and
 * give components their inspector values through Add and Set. Those write fields by reflection,
 * private ones included, so each quoted field name must match the component's field exactly.
 * HeldStaff and Controls are static, so the Tavern and Level players share one staff asset and one
 * action asset.
 */
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds each scene's objects with their inspector values, as Unity's scene and prefab files would.
/// Blank boxes stand for art; a prefab is an inactive object.
/// </summary>
public static class Scenes
{
    // Layers of the level objects, one a type, so the Grid's masks can choose what blocks each view.
    public const int StationaryLayer = 8, MovableLayer = 9, DestroyableLayer = 10, FallDoorLayer = 11;

    /// <summary>
    /// The held staff's stats, one asset for the whole run as in Unity.
    /// </summary>
    public static readonly PrimaryStats HeldStaff = ScriptableObject.CreateInstance<PrimaryStats>();

    /// <summary>
    /// The player's input actions, one asset for the whole run as in Unity.
    /// </summary>
    public static readonly InputActionAsset Controls = new("Movement", "MousePosition", "Levitate", "Jump", "Attack", "Interact", "Drop", "Stats", "Pause", "Flip");

    /// <summary>
    /// The static constructor runs before Load is first used, so this handler is in place before
    /// MainMenu loads; a scene with any other name builds nothing.
    /// </summary>
    static Scenes() {
        SceneManager.sceneLoaded += (scene, _) => {
            if (scene.name == "MainMenu") BuildMainMenu();
            else if (scene.name == "Tavern") BuildTavern();
            else if (scene.name == "Level") BuildLevel();
        };
    }

    public static void Load(string sceneName) => Engine.Load(sceneName);

    private static void BuildMainMenu() {
        GameObject canvas = Make("Canvas");
        GameObject mainPanel = Make("MainPanel", parent: canvas.transform);
        Label("Play", mainPanel);
        Label("Settings", mainPanel);
        Label("Quit", mainPanel);
        GameObject settingsPanel = Make("SettingsPanel", parent: canvas.transform, active: false);
        Label("Back", settingsPanel);
        Add<MenuManager>(canvas, "mainPanel", mainPanel, "settingsPanel", settingsPanel);
    }

    private static void BuildTavern() {
        // The player stands at y -5, the height that MapData gives every cell.
        BuildPlayer(new Vector3(0, -5, 0));
        Box("TavernPortal", new Vector3(0, -5, 10), new Vector3(2, 2, 2), true, "TavernPortal");
    }

    private static void BuildLevel() {
        BuildPlayer(new Vector3(0, -5, 0));

        GameObject grid = Make("Grid");
        // 40 by 40 with 2-unit nodes gives 20 by 20 nodes, the same area and cells
        // GeneratorManager hands to MapData below. The top-down mask is 256 + 512 + 1024 = 1792
        // and the flipped one 256 + 2048 = 2304, so crates and barrels count only in the top-down
        // view and fall doors only in the side view.
        Add<Grid>(grid, "gridWidth", 40f, "gridHeight", 40f, "nodeSize", 2f,
            "notWalkableMask", (LayerMask)(1 << StationaryLayer | 1 << MovableLayer | 1 << DestroyableLayer),
            "notWalkableFlippedMask", (LayerMask)(1 << StationaryLayer | 1 << FallDoorLayer));
        // RequestManager's Awake finds PathFinding with GetComponent on its own object, so both
        // must sit on the Grid.
        grid.AddComponent<PathFinding>();
        grid.AddComponent<RequestManager>();

        GameObject[] staffs = { Staff("Staff_1", 10, 2, 50), Staff("Staff_2", 15, 1.5f, 60), Staff("Staff_3", 20, 1, 70) };
        GameObject barrel = Box("Barrel", Vector3.zero, new Vector3(2, 2, 2), false, "Barrel", DestroyableLayer, false);
        BoxCollider reach = barrel.AddComponent<BoxCollider>();
        // The trigger box is 3 by 3 across against the solid box's 2 by 2, so it reaches half a
        // unit past each side of the barrel.
        reach.size = new Vector3(3, 2, 3);
        reach.isTrigger = true;
        Add<Barrel>(barrel, "items", staffs);
        GameObject objectSpawner = Make("ObjectSpawner");
        // ObjectSpawner picks a prefab by casting ObjectType to an index, and MapData draws types
        // from all ObjectType values. This array therefore needs one prefab for each value, in the
        // enum's order.
        Add<ObjectSpawner>(objectSpawner, "prefabs", new[] {
            Box("Stone", Vector3.zero, new Vector3(2, 2, 2), false, "Wall", StationaryLayer, false),
            Box("Crate", Vector3.zero, new Vector3(2, 2, 2), false, "Object", MovableLayer, false),
            barrel,
            Box("FallDoor", Vector3.zero, new Vector3(2, 2, 2), false, "Object", FallDoorLayer, false) });

        GameObject portalSpawner = Make("PortalSpawner");
        Add<PortalSpawner>(portalSpawner,
            "entryPortalPrefab", Box("EntryPortal", Vector3.zero, new Vector3(2, 2, 2), true, "EntryPortal", active: false),
            "leavePortalPrefab", Box("LeavePortal", Vector3.zero, new Vector3(2, 2, 2), true, "LeavePortal", active: false));
        // A 40 by 40 map of 2-unit cells has 20 × 20 = 400 cells, and the two portals and 40
        // objects each take a different one, so objectCount must stay at most 398. Cell x and z
        // centres run from -19 to 19; x index 0 gives 2·0 + 1 - 20 = -19.
        Add<GeneratorManager>(Make("GeneratorManager"), "objectSpawner", objectSpawner.GetComponent<ObjectSpawner>(),
            "portalSpawner", portalSpawner.GetComponent<PortalSpawner>(), "mapWidth", 40f, "mapHeight", 40f, "cellSize", 2f, "objectCount", 40);

        // The floor of the side view, below the play area at the depth that Utils.FlipPosition gives.
        Box("Floor", new Vector3(0, -21, 1), new Vector3(48, 2, 2), false, "Wall");

        // The enemies are not in these scripts: one hazard of each kind stands east of the area.
        EnemyStats enemyStats = ScriptableObject.CreateInstance<EnemyStats>();
        enemyStats.damage = 10;
        enemyStats.normalEnemyName = "Goblin";
        enemyStats.flippedEnemyName = "Bat";
        // 0.5 is what each step in the pool deals, while the weapon and the projectile take their
        // 10 from the shared enemyStats.
        Box("DropSplash", new Vector3(24, -5, -10), new Vector3(2, 2, 2), true, "DropSplash").AddComponent<DropSplash>().damage = 0.5f;
        Box("EnemyWeapon", new Vector3(24, -5, -6), new Vector3(2, 2, 2), true, "EnemyWeapon").AddComponent<Weapon>().stats = enemyStats;
        Box("EnemyProjectile", new Vector3(24, -5, 6), new Vector3(1, 1, 1), true, "EnemyProjectile").AddComponent<EnemyProjectile>().Stats = enemyStats;
        GameObject arrow = Box("DamageProjectile", new Vector3(28, -5, -20), new Vector3(1, 1, 1), true, "DamageProjectile");
        DamageInfo damageInfo = arrow.AddComponent<DamageInfo>();
        damageInfo.damage = 10;
        damageInfo.objectName = "Arrow";
        // The arrow moves 3 units a second along +z, above the player's minDamageSpeed of 2 set in
        // BuildPlayer.
        arrow.AddComponent<Rigidbody>().velocity = new Vector3(0, 0, 3);
    }

    /// <summary>
    /// The player with his camera and HUD, as the Tavern and Level scenes hold them.
    /// </summary>
    private static void BuildPlayer(Vector3 position) {
        Camera camera = Make("Main Camera").AddComponent<Camera>();
        camera.pixelWidth = 800;
        camera.pixelHeight = 600;

        GameObject player = Make("Player", position, tag: "Player");
        // The static Controls asset goes to each scene's player, so handlers added to its actions
        // stay after the player is gone unless removed, as FlipManager does in OnDestroy.
        player.AddComponent<PlayerInput>().actions = Controls;
        Rigidbody body = player.AddComponent<Rigidbody>();
        body.constraints = Utils.GetNormalizedConstraints();
        body.drag = 10;
        BoxCollider box = player.AddComponent<BoxCollider>();
        box.center = new Vector3(0, 1, 0);
        // Centre y 1 with height 2 puts the box from 0 to 2 above the pivot, so the player's
        // position is at his feet.
        box.size = new Vector3(1, 2, 1);
        player.AddComponent<Animator>();
        Add<PlayerController>(player, "playerCamera", camera);
        player.AddComponent<FlipManager>();

        GameObject projectile = Box("Projectile", Vector3.zero, new Vector3(0.5f, 0.5f, 0.5f), true, "Projectile", active: false);
        projectile.AddComponent<Rigidbody>();
        projectile.AddComponent<Projectile>();
        // PlayerAttack, PlayerInteraction, PlayerUI and WeaponPanel all get the same HeldStaff, so
        // they share one set of stats.
        Add<PlayerAttack>(player, "projectilePrefab", projectile, "primaryItem", HeldStaff);

        Transform hud = Make("HUD").transform;
        WeaponPanel weaponPanel = player.AddComponent<WeaponPanel>();
        GameObject prompt = Make("InteractionPrompt", parent: hud, active: false);
        Add<PlayerInteraction>(player, "interactionImage", prompt.AddComponent<Image>(), "weaponPanel", weaponPanel, "primaryItem", HeldStaff,
            "staff1", Make("Staff1Model", parent: player.transform, active: false),
            "staff2", Make("Staff2Model", parent: player.transform, active: false),
            "staff3", Make("Staff3Model", parent: player.transform, active: false));
        Add<PlayerHit>(player, "minDamageSpeed", 2f);

        GameObject hp = Make("HP", parent: hud);
        Add<HP>(hp, "slider", hp.AddComponent<Slider>(), "player", player);
        GameObject level = Make("Level", parent: hud);
        Add<Level>(level, "levelText", level.AddComponent<TextMeshProUGUI>());
        GameObject points = Make("Points", parent: hud);
        Add<Points>(points, "pointsText", points.AddComponent<TextMeshProUGUI>());

        // Panel makes a hidden panel on the HUD and fills the named fields with text objects
        // inside it, so these names must be the component's field names.
        PlayerUI playerUI = Add<PlayerUI>(player, "weaponStats", HeldStaff);
        Panel(playerUI, "playerStatsPanel", hud, "playerDamage", "playerAttackSpeed", "playerMovementSpeed", "playerJumpPower", "playerLevitationPower");
        Panel(playerUI, "weaponStatsPanel", hud, "weaponName", "weaponDamage", "weaponAttackSpeed", "weaponProjectileSpeed");
        CharacterPanel characterPanel = player.AddComponent<CharacterPanel>();
        GameObject characterPanelObject = Panel(characterPanel, "characterPanel", hud, "damageMultiplier", "attackSpeedMultiplier", "movementSpeed", "jumpPower", "levitationPower", "maxHealth", "maxMana");
        Set(weaponPanel, "weaponStats", HeldStaff);
        Set(weaponPanel, "characterPanel", characterPanelObject);
        Panel(weaponPanel, "weaponPanel", hud, "weaponName", "weaponDamage", "weaponAttackSpeed", "weaponProjectilespeed");

        GameObject pauseScreen = Make("PauseScreen", parent: hud, active: false);
        Label("Unpause", pauseScreen);
        Label("Kill self", pauseScreen);
        Label("To main menu", pauseScreen);
        Add<PauseMenu>(player, "pauseScreen", pauseScreen);
        GameObject gameOverScreen = Make("GameOverScreen", parent: hud, active: false);
        Label("To camp", gameOverScreen);
        Label("To main menu", gameOverScreen);
        Label("Quit", gameOverScreen);
        Add<GameOverManager>(hud.gameObject, "_gameOverScreen", gameOverScreen);
    }

    private static GameObject Staff(string name, float damage, float attackSpeed, float projectileSpeed) {
        PrimaryStats stats = ScriptableObject.CreateInstance<PrimaryStats>();
        stats.hasWeapon = true;
        stats.itemName = name;
        stats.damage = damage;
        stats.attackSpeed = attackSpeed;
        stats.projectileSpeed = projectileSpeed;
        GameObject staff = Box(name, Vector3.zero, new Vector3(1, 2, 1), true, "Item", active: false);
        staff.AddComponent<Item>().itemStats = stats;
        return staff;
    }

    private static GameObject Make(string name, Vector3 position = default, Transform parent = null, string tag = "Untagged", bool active = true) {
        GameObject made = new(name) { tag = tag };
        // The parent is set before the position, so position is local to the parent; with no
        // parent it is the world position.
        made.transform.SetParent(parent);
        made.transform.localPosition = position;
        made.SetActive(active);
        return made;
    }

    private static GameObject Box(string name, Vector3 position, Vector3 size, bool isTrigger, string tag, int layer = 0, bool active = true) {
        GameObject made = Make(name, position, tag: tag, active: active);
        made.layer = layer;
        BoxCollider box = made.AddComponent<BoxCollider>();
        box.size = size;
        box.isTrigger = isTrigger;
        return made;
    }

    private static void Label(string text, GameObject panel) {
        Make(text, parent: panel.transform).AddComponent<TextMeshProUGUI>().text = text;
    }

    /// <summary>
    /// A hidden panel with a text for each of the component's text fields, set on the component.
    /// </summary>
    private static GameObject Panel(Component component, string panelField, Transform parent, params string[] textFields) {
        GameObject panel = Make(panelField, parent: parent, active: false);
        Set(component, panelField, panel);
        foreach (string field in textFields) {
            Set(component, field, Make(field, parent: panel.transform).AddComponent<TextMeshProUGUI>());
        }
        return panel;
    }

    /// <summary>
    /// Adds a component and sets its inspector fields, given as name and value pairs.
    /// </summary>
    private static T Add<T>(GameObject gameObject, params object[] fields) where T : Component, new() {
        T component = gameObject.AddComponent<T>();
        // Fields come in name and value pairs, so the list must have even length; Add<Grid>(grid,
        // "gridWidth", 40f) sets gridWidth to 40.
        for (int i = 0; i < fields.Length; i += 2) {
            Set(component, (string)fields[i], fields[i + 1]);
        }
        return component;
    }

    private static void Set(Component component, string field, object value) {
        // GetField finds public or private instance fields on the component's type, but not
        // private fields declared in a base class. An unknown name gives null, and the SetValue
        // call then throws.
        component.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(component, value);
    }
}
