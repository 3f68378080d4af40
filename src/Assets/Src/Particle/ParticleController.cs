/*
 * Keeps the first instance as a shared singleton and destroys the game objects of later
 * duplicates; it hands out its serialized cannon-fire particle template, or null when none is set.
 */
using UnityEngine;

public class ParticleController : MonoBehaviour
{
    public static ParticleController instance;

    [SerializeField]
    private ParticleSystem fireCannon;
    void Start()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public ParticleSystem FireCannonParticles()
    {
        if (fireCannon == null) return null;

        return fireCannon;
    }
}
