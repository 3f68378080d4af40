// Stand-in for Unity's input system.
// Written from the game's callers and ../shared/HOST.md; not Unity's code.
namespace UnityEngine.InputSystem
{
    public class InputDevice
    {
    }

    public class InputAction
    {
        public struct CallbackContext
        {
            public T ReadValue<T>() where T : struct => default;

            public bool ReadValueAsButton() => false;
        }
    }

    public class PlayerInput : MonoBehaviour
    {
        public string currentControlScheme;
        public bool neverAutoSwitchControlSchemes;

        public void SwitchCurrentActionMap(string mapName)
        {
        }
    }

    public class PlayerInputManager : MonoBehaviour
    {
        public void EnableJoining()
        {
        }

        public void DisableJoining()
        {
        }
    }
}
