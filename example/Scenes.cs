/*
 * Builds every scene's objects in code: Register maps each scene name to a builder, and
 * Engine.Load runs that builder after destroying the previous scene's unkept roots. Builders add
 * components and fill public fields directly, and they reach private ones by name through Field
 * and Set, so a renamed field makes Set throw a NullReferenceException when its scene loads. The
 * gear and the player are built once, marked as prefabs so their own scripts never run, and handed
 * to spawner components through their prefab fields. Game then links the timer to its safe spots,
 * HUD canvases and player spawners, and the switch to the door.
 */
using System;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The part of Unity's scene files: builds each scene's objects in code and sets their fields,
/// private [SerializeField] ones too, as the editor would.
/// </summary>
public static class Scenes
{
    const int IgnoreRaycast = 2, PlayerLayer = 3;
    /// <summary>
    /// LayerMask value 1 has only bit 0 set, so it matches layer 0, the default, and leaves out
    /// safe spots on layer 2 and players on layer 3.
    /// </summary>
    static readonly LayerMask Solid = new LayerMask { value = 1 };

    public static void Register()
    {
        Engine.scenes["Menu"] = Menu;
        Engine.scenes["Tutorial"] = Tutorial;
        Engine.scenes["Credits"] = Credits;
        // GameOver and Victory share one builder and differ only in the scene that Restart gets:
        // GameOver replays Terreno Prova, and Victory goes back to Menu.
        Engine.scenes["GameOver"] = () => Restart("Terreno Prova");
        Engine.scenes["Victory"] = () => Restart("Menu");
        Engine.scenes["Terreno Prova"] = Game;
    }

    /// <summary>
    /// SetParent runs first, so x, y and z land in the parent's local space; with no parent they
    /// are world coordinates.
    /// </summary>
    static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
    {
        var obj = new GameObject(name);
        obj.transform.SetParent(parent);
        obj.transform.localPosition = new Vector3(x, y, z);
        return obj;
    }

    static Collider Box(GameObject obj, float x, float y, float z)
    {
        var box = obj.AddComponent<Collider>();
        box.size = new Vector3(x, y, z);
        return box;
    }

    /// <summary>
    /// GetField on the runtime type finds its own fields and inherited public ones, but not private
    /// fields of a base class, and gives null when the name is absent.
    /// </summary>
    static FieldInfo Field(object target, string name) =>
        target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

    static void Set(object target, string name, object value) => Field(target, name).SetValue(target, value);

    /// <summary>
    /// Used by Tutorial, GameOver, Victory and Terreno Prova. AddComponent only takes Component
    /// types, so this SceneManager is a component, not the static UnityEngine.SceneManagement
    /// class.
    /// </summary>
    static GameObject SingletonGame()
    {
        var game = Obj("Game");
        game.AddComponent<Singleton>();
        game.AddComponent<SceneManager>();
        return game;
    }

    static void Menu()
    {
        var music = Obj("Music");
        music.tag = "Music";
        var manager = music.AddComponent<MusicManager>();
        manager.source = music.AddComponent<AudioSource>();
        manager.menuClip = new AudioClip { name = "menu" };
        manager.gameClip = new AudioClip { name = "game" };

        var menu = Obj("Menu");
        menu.AddComponent<SceneManager>();
        menu.AddComponent<SelectableMenu>().selectedGradient = new TMP_ColorGradient { name = "selected" };
        Set(menu.AddComponent<SceneMusic>(), "sceneTrack", MusicTrack.Menu);
        menu.AddComponent<LockCursor>();
        menu.AddComponent<ActivateAllDisplays>();
        var normal = new TMP_ColorGradient { name = "normal" };
        // Adds one child per StartMenu name, in the enum's value order, and all of them share the
        // one normal gradient instance.
        foreach (string entry in Enum.GetNames(typeof(SelectableMenu.StartMenu)))
        {
            Obj(entry, menu.transform).AddComponent<TextMeshProUGUI>().colorGradientPreset = normal;
        }
    }

    static void Tutorial()
    {
        SingletonGame();
        var tutorial = Obj("Tutorial");
        tutorial.AddComponent<Tutorial>();
        Set(tutorial.AddComponent<SceneMusic>(), "sceneTrack", MusicTrack.Menu);
        for (int page = 1; page <= 3; page++)
        {
            Obj("Page" + page, tutorial.transform).AddComponent<Image>();
        }
    }

    static void Credits()
    {
        var credits = Obj("Credits");
        credits.AddComponent<SceneManager>();
        credits.AddComponent<TimerChangeScene>().scene = "Menu";
    }

    static void Restart(string restartScene)
    {
        SingletonGame();
        Obj("Restart").AddComponent<Restart>().restartScene = restartScene;
    }

    /// <summary>
    /// Terreno Prova, seen from above with +z ahead: the players stand at x 0 and 4 facing the gear
    /// spawners at z 3 (camera height), the crate and then the switch on Player1's left, the door on
    /// Player2's right, a safe spot behind Player1 and the TV hub further back.
    /// </summary>
    static void Game()
    {
        var game = SingletonGame();
        var timer = game.AddComponent<GameOverTimer>();
        timer.gameOverScene = "GameOver";
        timer.timerSeconds = 60;
        var spawnerManager = game.AddComponent<PickableSpawnerManager>();
        Set(game.AddComponent<SceneMusic>(), "sceneTrack", MusicTrack.Gameplay);

        timer.safeSpotContainer = Obj("SafeSpots");
        // SafeSpot1 sits at (0, 1, -2), behind Player1's spawn; SafeSpot2 sits at (8, 1, 3), past
        // the door at x 6.5.
        foreach ((string name, float x, float z) in new[] { ("SafeSpot1", 0f, -2f), ("SafeSpot2", 8f, 3f) })
        {
            var spot = Obj(name, timer.safeSpotContainer.transform, x, 1, z);
            // Layer 2 is outside the Solid mask, so the ground check and the rays given Solid skip
            // these spots.
            spot.layer = IgnoreRaycast;
            Box(spot, 2, 2, 2).isTrigger = true;
            spot.AddComponent<Renderer>();
            spot.AddComponent<SafeSpot>().unavailableSeconds = 5;
        }

        var gear = Obj("Gear");
        gear.tag = "Pickup";
        Box(gear, 0.5f, 0.5f, 0.5f);
        gear.AddComponent<Rigidbody>();
        gear.AddComponent<GearRotation>().rotationEuler = new Vector3(0, 90, 0);
        // Marking the gear as a prefab keeps its GearRotation from running and hides it from Find
        // and show.
        Engine.Prefab(gear);
        var spawners = Obj("Spawners");
        for (int i = 0; i < 3; i++)
        {
            // Spawners sit at x = 2 × i, so i 0, 1, 2 give (0, 1.8, 3), (2, 1.8, 3) and (4, 1.8,
            // 3), in front of both players.
            Set(Obj("Spawner" + (i + 1), spawners.transform, i * 2, 1.8f, 3).AddComponent<PickableSpawner>(), "pickablePrefab", gear);
        }
        Set(spawnerManager, "spawnAmount", 2);
        Set(spawnerManager, "spawnerContainer", spawners);

        timer.canvasP1 = Hud("P1", Player.Player1);
        timer.canvasP2 = Hud("P2", Player.Player2);
        GameObject player = PlayerPrefab();
        foreach ((Player which, float x) in new[] { (Player.Player1, 0f), (Player.Player2, 4f) })
        {
            // SpawnP1 at (0, 1, 0) and SpawnP2 at (4, 1, 0) get the same prefab and the same timer
            // and differ only in their Player value.
            var spawner = Obj("Spawn" + (which == Player.Player1 ? "P1" : "P2"), null, x, 1, 0).AddComponent<PlayerSpawner>();
            Set(spawner, "playerPrefab", player);
            Set(spawner, "player", which);
            Set(spawner, "timerScript", timer);
        }

        Box(Obj("Floor", null, 0, -0.5f, 0), 40, 1, 40);
        var hub = Obj("TVHub", null, 2, 1.5f, -7.5f);
        Box(hub, 10, 3, 2);
        hub.AddComponent<TVHub>().victoryScene = "Victory";

        var doorObject = Obj("Door", null, 6.5f, 1.5f, 0);
        doorObject.AddComponent<HingeJoint>().motor = new JointMotor { targetVelocity = 90 };
        Box(doorObject, 0.5f, 3, 2);
        var door = doorObject.AddComponent<InteractableDoor>();
        // The door starts locked; the only unlock wired in this scene is the switch's onToggle
        // listener below.
        Set(door, "doorLocked", true);

        var switchObject = Obj("Switch", null, -4, 1.8f, 0);
        Box(switchObject, 0.5f, 0.5f, 0.5f);
        var button = switchObject.AddComponent<InteractableSwitch>();
        button.colorOff = Color.red;
        button.colorOn = Color.green;
        button.colorChangingPart = Obj("Light", switchObject.transform);
        button.colorChangingPart.AddComponent<Renderer>();
        ((SwitchToggleEvent)Field(button, "onToggle").GetValue(button)).AddListener(door.unlockDoor);

        var crate = Obj("Crate", null, -2, 0.5f, 0);
        Box(crate, 1, 1, 1);
        crate.AddComponent<Rigidbody>();
    }

    /// <summary>
    /// Builds one player's HUD, a timer image and a left/right indicator tied to that Player, and
    /// returns the canvas the timer keeps for that player.
    /// </summary>
    static Canvas Hud(string suffix, Player player)
    {
        var canvas = Obj("Canvas" + suffix);
        var timerImage = Obj("Timer" + suffix, canvas.transform);
        timerImage.AddComponent<Image>();
        timerImage.AddComponent<TimerGraphics>().player = player;
        var indicatorObject = Obj("Indicator" + suffix, canvas.transform);
        var indicator = indicatorObject.AddComponent<Indicator>();
        indicator.player = player;
        indicator.triggerAngle = 30;
        indicator.indicatorLeft = Obj("Left" + suffix, indicatorObject.transform).AddComponent<Image>();
        indicator.indicatorRight = Obj("Right" + suffix, indicatorObject.transform).AddComponent<Image>();
        return canvas.AddComponent<Canvas>();
    }

    /// <summary>A box body with a camera at eye height, a hand ahead of the camera and a ground check at the feet.</summary>
    static GameObject PlayerPrefab()
    {
        var player = Obj("Player");
        player.layer = PlayerLayer;
        player.AddComponent<CharacterController>().size = new Vector3(1, 2, 1);
        var camera = Obj("Camera", player.transform, 0, 0.8f, 0);
        camera.AddComponent<Camera>();
        var look = camera.AddComponent<PlayerLook>();
        look.playerBody = player.transform;

        var move = player.AddComponent<PlayerMove>();
        move.walkSpeed = 4;
        move.slopeForce = 1;
        move.slopeForceRayLength = 1.5f;
        move.groundCheck = Obj("GroundCheck", player.transform, 0, -1, 0).transform;
        move.groundDistance = 0.2f;
        move.groundMask = Solid;
        move.look = look;
        move.anim = player.AddComponent<Animator>();

        var interact = player.AddComponent<PlayerInteract>();
        interact.mask = Solid;
        interact.rayRange = 4;
        var pickup = player.AddComponent<Pickup>();
        pickup.range = 3;
        pickup.mask = Solid;
        pickup.parentCamera = camera.transform;
        // The hand sits 1 ahead of and 0.3 below the camera, so it is 0.5 above the body's origin,
        // since 0.8 − 0.3 = 0.5.
        pickup.objectPickedupPosition = Obj("Hand", camera.transform, 0, -0.3f, 1).transform;
        pickup.releaseOffset = new Vector3(0, 0, 0.5f);
        player.AddComponent<Push>();
        // Prefab marks the whole tree, camera and hand included, so no script runs on the prefab
        // itself; copies made by Instantiate are not marked.
        return Engine.Prefab(player);
    }
}
