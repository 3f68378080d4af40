// What Unity's scene files would hold: only the objects and serialized fields the scripts look up or are given.
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes
{
    public static void RegisterAll()
    {
        SceneManager.Register("boot", Boot);
        SceneManager.Register("MainMenu", MainMenu);
    }

    private static void Boot()
    {
        GameObject controller = Make("GameController", tag: "GameController");
        controller.AddComponent<GameManager>();
        controller.AddComponent<PlayerInputManagerController>();
        controller.AddComponent<PlayerInputManager>();

        GameObject systems = Make("Systems");
        systems.AddComponent<DoNotDestroyScript>();
        GameObject audio = Make("Audio", systems.transform);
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
        GameObject menus = Make("InGameMenu", systems.transform);
        Add<InGameMenuController>(menus,
            ("controlsMenu", Make("ControlsMenu", menus.transform, active: false)),
            ("settingsMenu", Make("SettingsMenu", menus.transform, active: false)));

        GameObject loading = Make("LoadingScreen");
        Add<LoadingScreenController>(loading, ("loadingSlider", NewSlider("LoadingSlider", loading.transform, 1, 0)));
    }

    private static void MainMenu()
    {
        GameObject menu = Make("MainMenu");
        Add<MainMenuController>(menu, ("mainMenuObj", Make("MenuPanel", menu.transform)));
        BackgroundSound(new[] { "MenuMusic" }, new string[0]);
    }

    private static void BackgroundSound(string[] music, string[] ambient)
    {
        GameObject sound = Make("BackgroundSound");
        Add<SceneBackgroundSoundController>(sound,
            ("music", music.Select(n => Sound(n, sound.transform, loop: true)).ToArray()),
            ("ambient", ambient.Select(n => Sound(n, sound.transform, loop: true)).ToArray()));
    }

    private static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, string tag = "Untagged", bool active = true)
    {
        var go = new GameObject(name) { tag = tag };
        go.transform.parent = parent;
        go.transform.position = new Vector3(x, y);
        if (!active) go.SetActive(false);
        return go;
    }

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
        s.maxValue = max;
        s.value = value;
        return s;
    }
}
