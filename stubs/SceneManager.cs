// Stand-in for Unity's scene loading: the host registers how each scene is built, by name.
// Written from the game's callers and ../shared/HOST.md; not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        private static string active = "";

        public static void Register(string sceneName, Action build) => scenes[sceneName] = build;

        public static Scene GetActiveScene() => new Scene { name = active };

        // Destroys every root not kept by DontDestroyOnLoad, then builds the scene.
        public static void LoadScene(string sceneName)
        {
            if (!scenes.TryGetValue(sceneName, out Action build))
            {
                Debug.LogError($"Scene '{sceneName}' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            foreach (GameObject go in GameObject.all.Where(g => g.transform.parent == null && !g.kept).ToList())
            {
                Object.Destroy(go);
            }
            active = sceneName;
            build();
            Engine.Wake();
        }
    }
}
