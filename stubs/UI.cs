// Stand-in for Unity's UI and TextMeshPro: plain values that the host's screen command shows.
// Written from the game's callers and ../shared/HOST.md; not Unity's code.
using UnityEngine;

namespace UnityEngine.UI
{
    public class Selectable : Behaviour
    {
    }

    public class Slider : Selectable
    {
        private float current;

        public float minValue;
        public float maxValue = 1f;

        public float value { get => current; set => current = Mathf.Clamp(value, minValue, maxValue); }
    }

    public class Image : Behaviour
    {
        public Color color = Color.white;
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : Behaviour
    {
        public string text = "";
    }
}
