// What Unity's scene files would hold: only the objects and serialized fields the scripts look up or are given.
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Each name is paired with a method that builds that scene's objects; Main loads boot first.
    /// </summary>
    public static void RegisterAll()
    {
        SceneManager.Register("boot", Boot);
        SceneManager.Register("MainMenu", MainMenu);
        SceneManager.Register("MultiplayerLobby", MultiplayerLobby);
        // Each level: its wind (direction, magnitude), then its enemies (x, y, rotation, canShoot).
        SceneManager.Register("Level1", () => Level(40, 10, (-8.1f, -6, 0, false)));
        SceneManager.Register("Level2", () => Level(90, 10, (-12, -4, 90, true), (-4, -4, 90, true)));
        SceneManager.Register("Level3", () => Level(180, 10, (-8, -2, 0, false), (-12, -10, 0, false)));
        SceneManager.Register("Level4", () => Level(270, 10, (-4, -10, 0, false), (0, -10, 0, false), (0, -14, 0, false)));
    }

    private static void Boot()
    {
        GameObject controller = Make("GameController", tag: "GameController");
        controller.AddComponent<GameManager>();
        var joined = controller.AddComponent<PlayerInputManagerController>();
        // The player prefab is a boat under the controller, switched off at once: since
        // FindObjectsOfType skips inactive objects, this template never appears in
        // PlayerInput.all, so JoinPlayer's search for the lowest free playerIndex ignores it and
        // only the copies it activates count as players.
        GameObject prefab = Boat("Boat", controller.transform, 0, 0, enemy: false);
        prefab.SetActive(false);
        PlayerInput input = prefab.AddComponent<PlayerInput>();
        // Action maps go map, then action, then the method the action calls; Send delivers an
        // action only if the player's current map lists it.
        input.actions["UI"] = new Dictionary<string, string> { ["Start"] = "StartPressedUI", ["Cancel"] = "CancelPressedUI" };
        input.actions["Player"] = new Dictionary<string, string>
        {
            ["Move"] = "PlayerMove", ["Sail"] = "PlayerAdjustSail", ["Pause"] = "PlayerPause",
            ["LeftMouse"] = "PlayerShootLeftCannonMouse", ["RightMouse"] = "PlayerShootRightCannonMouse",
            ["LeftTrigger"] = "PlayerShootLeftCannonGamepad", ["RightTrigger"] = "PlayerShootRightCannonGamepad",
        };
        // While the Pause map is current only Pause gets through, so moving and firing are
        // dropped.
        input.actions["Pause"] = new Dictionary<string, string> { ["Pause"] = "PlayerPause" };
        prefab.AddComponent<PlayerInputController>();
        // JoinPlayer raises onPlayerJoined after the new copy is active and has its index and
        // scheme, so PlayerJoin sees a ready player.
        Add<PlayerInputManager>(controller, ("playerPrefab", prefab)).onPlayerJoined += joined.PlayerJoin;

        GameObject systems = Make("Systems");
        systems.AddComponent<DoNotDestroyScript>();
        // Audio, particles, the cannon ball, the aiming dot and the in-game menu are all children
        // of Systems, a root object, so destroying or keeping that root takes them along.
        GameObject audio = Make("Audio", systems.transform);
        // Each sound counts as playing for its length in unscaled seconds after Play, 1 by default
        // and 2 for LevelWin.
        Add<GameAudioController>(audio,
            ("cannonFireSound", Sound("CannonFire", audio.transform)),
            ("cannonBallImpactBoatSound", Sound("CannonBallImpactBoat", audio.transform)),
            ("cannonBallImpactWaterSound", Sound("CannonBallImpactWater", audio.transform)),
            ("cannonBallImpactGroundSound", Sound("CannonBallImpactGround", audio.transform)),
            ("cannonReloadSound", Sound("CannonReload", audio.transform)),
            ("boatImpactBoatSound", Sound("BoatImpactBoat", audio.transform)),
            ("levelWinSound", Sound("LevelWin", audio.transform, length: 2f)));
        GameObject particles = Make("Particles", systems.transform);
        Add<ParticleController>(particles, ("fireCannon", Make("CannonFireParticles", particles.transform).AddComponent<ParticleSystem>()));
        // The cannon ball is parked at (1000, 1000), far from the island, spawn points and
        // enemies; as a trigger of radius 0.1 it reports overlaps without bouncing off what it
        // touches.
        GameObject ball = Make("CannonBall", systems.transform, 1000, 1000);
        ball.AddComponent<Rigidbody2D>().mass = 4f;
        CircleCollider2D ballCollider = ball.AddComponent<CircleCollider2D>();
        ballCollider.radius = 0.1f;
        ballCollider.isTrigger = true;
        Add<CannonBallController>(ball, ("boatHitParticles", Make("BoatHitParticles", ball.transform).AddComponent<ParticleSystem>()));
        Make("AimingDot", systems.transform, 1000, 1000, tag: "AimingDot");
        GameObject menus = Make("InGameMenu", systems.transform);
        Add<InGameMenuController>(menus,
            ("controlsMenu", Make("ControlsMenu", menus.transform, active: false)),
            ("settingsMenu", Make("SettingsMenu", menus.transform, active: false)));

        GameObject loading = Make("LoadingScreen");
        // Maximum 1 and value 0: the loading bar starts empty.
        Add<LoadingScreenController>(loading, ("loadingSlider", NewSlider("LoadingSlider", loading.transform, 1, 0)));
    }

    private static void MainMenu()
    {
        GameObject menu = Make("MainMenu");
        Add<MainMenuController>(menu, ("mainMenuObj", Make("MenuPanel", menu.transform)));
        BackgroundSound(new[] { "MenuMusic" }, new string[0]);
    }

    private static void MultiplayerLobby()
    {
        GameObject lobby = Make("Lobby", tag: "Lobby");
        var backgrounds = new Image[4];
        var slots = new LobbySlotController[4];
        // Four lobby slots, one per possible player; each slot sits under its background, which
        // starts inactive, so a slot stays hidden until its background is turned on.
        for (int i = 0; i < 4; i++)
        {
            backgrounds[i] = Make($"PlayerBackground{i}", lobby.transform, active: false).AddComponent<Image>();
            GameObject slot = Make($"LobbySlot{i}", backgrounds[i].transform);
            slot.AddComponent<Image>();
            slots[i] = Add<LobbySlotController>(slot,
                ("controller", Make("ControllerIcon", slot.transform).AddComponent<Image>()),
                ("keyboard", Make("KeyboardIcon", slot.transform).AddComponent<Image>()));
        }
        // Lobby player positions run along y = -2 at x = -6 + 4i, that is -6, -2, 2 and 6.
        Add<LobbyController>(lobby, ("PlayerBackgroundObjects", backgrounds), ("lobbySlotControllers", slots),
            ("PlayerPositions", Enumerable.Range(0, 4).Select(i => Make($"PlayerPosition{i}", lobby.transform, -6 + 4 * i, -2).transform).ToArray()));
    }

    private static void Level(float windDirection, float windMagnitude, params (float x, float y, float rotation, bool canShoot)[] enemies)
    {
        GameObject start = Make("LevelStart", tag: "LevelStart");
        Add<LevelStartController>(start, ("text", Make("Text", start.transform).AddComponent<TextMeshProUGUI>()));

        GameObject hud = Make("Hud", tag: "Hud");
        // Four player HUDs, hidden at first, each with a health slider at 100 of 100 and its Fill
        // image, two cannon HUDs and a sail slider at 1 of 1.
        Add<PlayerHudMasterController>(hud, ("playerHuds", Enumerable.Range(0, 4).Select(i =>
        {
            GameObject playerHud = Make($"PlayerHud{i}", hud.transform, active: false);
            Slider health = NewSlider("Health", playerHud.transform, 100, 100);
            return Add<PlayerHudController>(playerHud, ("healthSlider", health),
                ("healthFillImage", Make("Fill", health.transform).AddComponent<Image>()),
                ("leftCannon", CannonHud("LeftCannon", playerHud.transform)), ("rightCannon", CannonHud("RightCannon", playerHud.transform)),
                ("sailSlider", NewSlider("Sail", playerHud.transform, 1, 1)));
        }).ToArray()));

        GameObject pause = Make("PauseMenu", tag: "PauseMenu");
        Add<PauseMenuScript>(pause, ("pauseMenuObject", Make("PausePanel", pause.transform, active: false)));
        GameObject defeat = Make("DefeatScreen", tag: "DefeatScreen");
        Add<DefeatScreenController>(defeat, ("defeatScreen", Make("DefeatPanel", defeat.transform, active: false)));
        Add<WindController>(Make("Wind", tag: "LevelWind"), ("direction", windDirection), ("magnitude", windMagnitude));

        GameObject spawn = Make("PlayerSpawn");
        // Spawn points are made in this order, SpawnPoint0 at (-8, -4) through SpawnPoint3 at (0,
        // -12), and handed over as one array.
        Add<PlayerSpawnController>(spawn, ("transforms", new[] { (-8, -4), (-12, -8), (-4, -8), (0, -12) }.Select((p, i) => Make($"SpawnPoint{i}", spawn.transform, p.Item1, p.Item2).transform).ToArray()));

        // The island is a solid, non-trigger circle of radius 2.5 centred at (-10, 3) on the
        // GameGround layer.
        GameObject island = Make("Island", x: -10, y: 3);
        island.layer = LayerMask.NameToLayer("GameGround");
        island.AddComponent<CircleCollider2D>().radius = 2.5f;

        for (int i = 0; i < enemies.Length; i++)
        {
            // Enemies are root objects numbered from 1, Enemy1 for the first, while lobby, HUD and
            // spawn objects count from 0.
            GameObject enemy = Boat($"Enemy{i + 1}", null, enemies[i].x, enemies[i].y, enemy: true);
            enemy.transform.rotation = Quaternion.Euler(0, 0, enemies[i].rotation);
            // Set once Boat has added the BoatController, giving every enemy a maxHealth of 60.
            Engine.Set(enemy.GetComponent<BoatController>(), "maxHealth", 60f);
            Slider bar = NewSlider("HealthBar", enemy.transform, 100, 100);
            // Bound to the HUD's rotation, which never turns, the bar stays upright while the boat turns.
            Add<RotationBindingScript>(bar.gameObject, ("target", hud.transform));
            Add<EnemyHudController>(enemy, ("healthSlider", bar));
            Add<BasicEnemyBrain>(enemy, ("canShoot", enemies[i].canShoot));
        }
        BackgroundSound(new[] { "LevelMusic" }, new[] { "Waves" });
    }

    private static GameObject CannonHud(string name, Transform parent)
    {
        GameObject cannon = Make(name, parent);
        cannon.AddComponent<Slider>().value = 1;
        cannon.AddComponent<Animator>();
        return cannon;
    }

    // A boat as the player prefab and the enemies share it: the heading is -right, cannons fire along their attack points' up.
    private static GameObject Boat(string name, Transform parent, float x, float y, bool enemy)
    {
        GameObject boat = Make(name, parent, x, y);
        boat.AddComponent<Rigidbody2D>().drag = 0.5f;
        boat.AddComponent<CircleCollider2D>().radius = 0.5f;
        Add<BoatController>(boat, ("IsEnemy", enemy), ("sailTransform", Make("Sail", boat.transform).transform),
            ("boatCircle", Make("Circle", boat.transform).AddComponent<SpriteRenderer>()));
        // With the heading along -right, the left cannons sit at local y -0.7 turned 180 degrees,
        // so their up is (0, -1), the heading's left side; the right ones sit at y 0.7 with up (0,
        // 1). Each side has one cannon at x -0.3, ahead, and one at x 0.3, behind.
        Add<BoatWeaponController>(boat, ("isEnemy", enemy),
            ("leftCannonAttackPoints", new[] { AttackPoint("LeftCannon1", boat, -0.3f, -0.7f, 180), AttackPoint("LeftCannon2", boat, 0.3f, -0.7f, 180) }),
            ("rightCannonAttackPoints", new[] { AttackPoint("RightCannon1", boat, -0.3f, 0.7f, 0), AttackPoint("RightCannon2", boat, 0.3f, 0.7f, 0) }));
        return boat;
    }

    private static Transform AttackPoint(string name, GameObject boat, float x, float y, float rotation)
    {
        Transform point = Make(name, boat.transform, x, y).transform;
        point.localRotation = Quaternion.Euler(0, 0, rotation);
        return point;
    }

    private static void BackgroundSound(string[] music, string[] ambient)
    {
        GameObject sound = Make("BackgroundSound");
        // Every music and ambient clip loops, so each reports as playing from its first Play on.
        Add<SceneBackgroundSoundController>(sound,
            ("music", music.Select(n => Sound(n, sound.transform, loop: true)).ToArray()),
            ("ambient", ambient.Select(n => Sound(n, sound.transform, loop: true)).ToArray()));
    }

    /// <summary>
    /// x and y are local: relative to the parent, or to the world when parent is null. The tag
    /// defaults to the same "Untagged" a new GameObject has.
    /// </summary>
    private static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, string tag = "Untagged", bool active = true)
    {
        var go = new GameObject(name) { tag = tag };
        go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, y);
        if (!active) go.SetActive(false);
        return go;
    }

    /// <summary>
    /// Adds the component, then sets each named field on it in the order given, so a builder wires
    /// references in one call and gets the component back for more.
    /// </summary>
    private static T Add<T>(GameObject go, params (string field, object value)[] fields) where T : Component, new()
    {
        T c = go.AddComponent<T>();
        foreach (var (field, value) in fields) Engine.Set(c, field, value);
        return c;
    }

    private static AudioSource Sound(string name, Transform parent, bool loop = false, float length = 1f)
    {
        AudioSource a = Make(name, parent).AddComponent<AudioSource>();
        a.loop = loop;
        a.length = length;
        return a;
    }

    private static Slider NewSlider(string name, Transform parent, float max, float value)
    {
        Slider s = Make(name, parent).AddComponent<Slider>();
        // The maximum goes first because a Unity slider clamps its value to its range: with the
        // default maximum of 1, setting a value of 100 first would leave 1.
        s.maxValue = max;
        s.value = value;
        return s;
    }
}
