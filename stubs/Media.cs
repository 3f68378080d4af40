// Stand-in for Unity: sound, particles, animation and sprites, shown by printing what they start.
// Written from the game's callers and ../shared/HOST.md; not Unity's code.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        private double startedAt = double.NaN;

        public float volume = 1f;
        public bool loop;
        public float length = 1f; // seconds the clip lasts

        public bool isPlaying => !double.IsNaN(startedAt) && (loop || Time.unscaledNow - startedAt < length);

        public void Play()
        {
            startedAt = Time.unscaledNow;
            Debug.Log($"sound {name} plays at volume {volume:0.00}");
        }
    }

    public class ParticleSystem : Component
    {
        public void Play() => Debug.Log($"particles {name} play at {(Vector2)transform.position}");
    }

    public class Animator : Behaviour
    {
        public void SetTrigger(string name) => Debug.Log($"animator {this.name} triggers {name}");
    }

    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
    }
}
