// The host's part, as Unity's player would do it: registers the scenes (Scenes.cs), loads boot,
// then reads one command a line from standard input until it ends (see README).
using System;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine.InputSystem;
using UnityEngine;
using Object = UnityEngine.Object;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        Scenes.RegisterAll();
        SceneManager.LoadScene("boot");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Splitting on single spaces with empty entries removed lets any run of spaces
            // separate words, and a blank or all-space line gives no words and is skipped.
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            // Only three kinds of error are caught: argument, format and index errors. These come
            // from an unknown player, type or method, a word that is not a number, or a missing
            // word. Each is printed to standard error with its line, and reading goes on; any
            // other exception ends the program.
            try
            {
                Run(words);
            }
            catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException)
            {
                Console.Error.WriteLine($"{line}: {e.Message}");
            }
        }
    }

    private static void Run(string[] words)
    {
        switch (words[0])
        {
            case "wait":
                // wait SECONDS runs a whole number of frames, rounded: with a frame time of 0.02,
                // wait 0.5 runs 25 frames, and a wait under half a frame runs none.
                for (int i = (int)Math.Round(float.Parse(words[1]) / Time.frameTime); i > 0; i--) Engine.RunFrame();
                break;
            case "click":
                Click(words[1], words[2], words.Skip(3).ToArray());
                break;
            case "screen":
                Screen();
                break;
            case "join":
                // join SCHEME: the first active PlayerInputManager makes a player with that
                // control scheme, or none while joining is disabled.
                Object.FindObjectsOfType<PlayerInputManager>().First().JoinPlayer(words[1]);
                break;
            default:
                // P ACTION [X [Y]]: player P's device sends an action (a button is 1 unless told 0).
                int player = int.Parse(words[0]);
                // X defaults to 1 and Y to 0, so "0 Pause" sends (1, 0), which ReadValueAsButton
                // takes as pressed, and "0 Pause 0" sends a release.
                var value = new Vector2(words.Length > 2 ? float.Parse(words[2]) : 1, words.Length > 3 ? float.Parse(words[3]) : 0);
                // Players are matched by playerIndex among PlayerInputs on active objects, not by
                // their place in that list.
                PlayerInput input = PlayerInput.all.FirstOrDefault(p => p.playerIndex == player) ?? throw new ArgumentException($"no player {player}");
                input.Send(words[1], value);
                break;
        }
    }

    // A UI button: calls a public method of the active component of that type.
    private static void Click(string typeName, string methodName, string[] args)
    {
        // The type must be named in full as it is in the game's assembly, the one holding
        // GameManager; the target is the first enabled instance on an active object.
        Type type = typeof(GameManager).Assembly.GetType(typeName) ?? throw new ArgumentException($"no type {typeName}");
        MonoBehaviour target = Object.FindObjectsOfType<MonoBehaviour>().FirstOrDefault(c => type.IsInstanceOfType(c) && c.enabled) ?? throw new ArgumentException($"no active {typeName}");
        // Only public methods are searched, by name and argument count alone, so overloads with
        // the same count can't be told apart.
        MethodInfo method = type.GetMethods().FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == args.Length)
            ?? throw new ArgumentException($"no method {methodName} taking {args.Length} arguments");
        // A GameObject parameter takes the name of an existing object; every other parameter is
        // converted from its word, such as "3" for an int.
        object[] values = method.GetParameters().Select((p, i) => p.ParameterType == typeof(GameObject)
            ? Engine.Objects.FirstOrDefault(g => g.name == args[i]) ?? throw new ArgumentException($"no object {args[i]}")
            : Convert.ChangeType(args[i], p.ParameterType)).ToArray();
        try
        {
            method.Invoke(target, values);
        }
        catch (TargetInvocationException e)
        {
            // An exception thrown inside the method arrives wrapped; its inner exception is logged
            // as an error and the input loop carries on.
            Debug.LogError(e.InnerException);
        }
    }

    // What the screen shows and plays: each active object with its position and its values.
    private static void Screen()
    {
        Console.WriteLine($"== scene {SceneManager.GetActiveScene().name}, time scale {Time.timeScale:0.##}, state {GameManager.instance?.GetState()}");
        foreach (GameObject root in Engine.Objects.Where(g => g.transform.parent == null)) Show(root.transform, "");
    }

    private static void Show(Transform t, string indent)
    {
        // An inactive object hides its whole subtree, since its children are never visited.
        if (!t.gameObject.activeSelf) return;
        // Position is printed in world space without z, and rotation only as its z angle.
        string line = $"{indent}{t.name} {(Vector2)t.position} rot {t.rotation.eulerAngles.z:0.#}";
        if (t.localScale.z != 1) line += $" scale {t.localScale}";
        foreach (Component c in t.gameObject.GetComponents<Component>())
        {
            line += c switch
            {
                Slider s => $" slider {s.value:0.00}/{s.maxValue:0.##}",
                Image i => $" image {i.color}{(i.enabled ? "" : " off")}",
                TextMeshProUGUI text => $" text \"{text.text}\"",
                SpriteRenderer sprite => $" sprite {sprite.color}",
                PlayerInput p => $" player {p.playerIndex} scheme {p.currentControlScheme} map {p.currentActionMap} neverAutoSwitch {p.neverAutoSwitchControlSchemes}",
                Rigidbody2D r => $" velocity {r.velocity}",
                AudioSource a => $" sound {(a.isPlaying ? "playing" : "stopped")} volume {a.volume:0.00}",
                _ => "",
            };
        }
        Console.WriteLine(line);
        for (int i = 0; i < t.childCount; i++) Show(t.GetChild(i), indent + "  ");
    }
}
