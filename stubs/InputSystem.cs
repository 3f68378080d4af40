// Stand-in for Unity's input system: devices join players, and actions reach the game through the
// player's current action map. Written from the game's callers and ../shared/HOST.md; not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.InputSystem
{
    public class InputDevice
    {
    }

    public class InputAction
    {
        public struct CallbackContext
        {
            internal Vector2 value;

            public T ReadValue<T>() where T : struct => typeof(T) == typeof(Vector2) ? (T)(object)value : (T)(object)value.x;

            public bool ReadValueAsButton() => value.x >= 0.5f;
        }
    }

    public class PlayerInput : MonoBehaviour
    {
        public string currentControlScheme;
        public bool neverAutoSwitchControlSchemes;
        public int playerIndex = -1;
        public string currentActionMap;

        // Action maps as the editor sets them: map name -> action name -> the method the action calls.
        public Dictionary<string, Dictionary<string, string>> actions = new Dictionary<string, Dictionary<string, string>>();

        public static PlayerInput[] all => FindObjectsOfType<PlayerInput>();

        public void SwitchCurrentActionMap(string mapName) => currentActionMap = mapName;

        // The player's device sends an action; it is delivered only in the current map.
        public void Send(string action, Vector2 value)
        {
            if (currentActionMap == null || !actions.TryGetValue(currentActionMap, out var map) || !map.TryGetValue(action, out string method)) return;
            foreach (MonoBehaviour mb in GetComponents<MonoBehaviour>()) mb.Call(method, new InputAction.CallbackContext { value = value });
        }
    }

    public class PlayerInputManager : MonoBehaviour
    {
        private bool joiningEnabled = true;

        public GameObject playerPrefab;

        public event Action<PlayerInput> onPlayerJoined;

        public void EnableJoining() => joiningEnabled = true;

        public void DisableJoining() => joiningEnabled = false;

        // A new device presses a button: while joining is enabled, it gets a player of its own.
        public PlayerInput JoinPlayer(string controlScheme)
        {
            if (!joiningEnabled) return null;
            int index = Enumerable.Range(0, int.MaxValue).First(i => PlayerInput.all.All(p => p.playerIndex != i));
            GameObject player = Instantiate(playerPrefab);
            PlayerInput input = player.GetComponent<PlayerInput>();
            input.playerIndex = index;
            input.currentControlScheme = controlScheme;
            player.SetActive(true);
            onPlayerJoined?.Invoke(input);
            return input;
        }
    }
}
