/*
 * Moves one cannonball and resolves what it hits. FireCannonBall activates the ball, places it,
 * pushes it with a force and starts a timed coroutine. For the first 0.03 seconds trigger contacts
 * are ignored. After that, hitting a boat damages it and knocks it back, while hitting any other
 * collider plays a ground impact. Either way hit particles spawn and the ball deactivates. If
 * nothing is hit, the ball stops after 2.8 seconds, plays a splash and deactivates. Each ball owns
 * private copies of its impact sounds and destroys them when it is destroyed.
 */
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// Controls cannon ball movement, if the cannon ball hits a boat, it damages the ship
/// </summary>
public class CannonBallController : MonoBehaviour
{
    #region SINGLETON PATTERN
    public static CannonBallController instance;
    #endregion
    /// <summary>
    /// Total lifetime in seconds, measured from firing, so the invincibility window counts toward
    /// it.
    /// </summary>
    const float CANNONBALL_LIFE = 2.8f;
    const float DAMAGE_AMOUNT = 30.0f;
    const float INVINCIBILITY_TIME = 0.03f;
    /// <summary>
    /// Knockback passed to TakeDamage is the ball's velocity times this; for example, a velocity of
    /// (4, 0) becomes (40, 0).
    /// </summary>
    const float CANNON_BALL_FORCE_MULTIPLIER = 10f;
    /// <summary>
    /// Checked by OnTriggerEnter2D; while true, all trigger contacts are ignored.
    /// </summary>
    private bool invincible = true;

    [SerializeField] private ParticleSystem boatHitParticles;
    AudioSource cannonballSplash, impactShipSound, impactGroundSound;
    
    Rigidbody2D rigidBody;
    private void Awake()
    {
        // Only the first ball to wake becomes the static instance; later balls leave it unchanged.
        if(instance == null)
        {
            instance = this;
        }
        rigidBody = GetComponent<Rigidbody2D>();
        if(rigidBody == null)
        {
            Debug.LogError("No Rigidbody2D attached to CannonballController");
            return;
        }
    }

    private void Start()
    {
        // The ball registered as instance skips sound setup and stays active. Every other ball
        // clones its sounds and then hides itself until fired.
        if (instance == this)
            return;
        cannonballSplash = GameAudioController.instance.GetCannonImpactWaterSoundCopy();
        // The copies are separate GameObjects, so they are kept across scene loads and removed
        // only in OnDestroy.
        DontDestroyOnLoad(cannonballSplash);
        impactShipSound = GameAudioController.instance.GetCannonImpactBoatSoundCopy();
        DontDestroyOnLoad(impactShipSound);
        impactGroundSound = GameAudioController.instance.GetCannonImpactGroundSoundCopy();
        DontDestroyOnLoad(impactGroundSound);
        gameObject.SetActive(false);
    }

    private void Update()
    {
        
    }
    public void FireCannonBall(Vector3 firePosition, Vector2 force, float rotation)
    {
        gameObject.SetActive(true);
        gameObject.transform.position = firePosition;
        gameObject.transform.rotation = Quaternion.Euler(new Vector3(0, 0, rotation));
        // AddForce adds to any velocity the Rigidbody2D already has; the end-of-life path zeroes
        // velocity before deactivating.
        rigidBody.AddForce(force);
        StartCoroutine(RunCannonBall());
    }

    private System.Collections.IEnumerator RunCannonBall()
    {
        float currentTime = 0f;

        invincible = true; // should just be an invincibility frame after firing
        // currentTime carries over into the next loop, so the second wait lasts 2.8 - 0.03 = 2.77
        // seconds more.
        while (currentTime < INVINCIBILITY_TIME)
        {
            currentTime += Time.deltaTime;
            yield return null;
        }
        invincible = false;

        while (currentTime < CANNONBALL_LIFE)
        {
            currentTime += Time.deltaTime;
            yield return null;
        }

        rigidBody.velocity = Vector3.zero;
        GameAudioController.instance.PlaySound(cannonballSplash, GameSoundType.Game);
        // Waiting one physics step lets the zeroed velocity take effect before the object is
        // hidden.
        yield return new WaitForFixedUpdate();
        // Deactivating the GameObject also stops this coroutine in Unity, which is how a hit ends
        // the ball's life early.
        gameObject.SetActive(false);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (invincible) return;
        // Any collider without a BoatController, such as land, takes the ground-impact branch
        // below.
        BoatController boatController = collision.GetComponent<BoatController>();
        if(boatController != null)
        {
            boatController.TakeDamage(DAMAGE_AMOUNT, rigidBody.velocity * CANNON_BALL_FORCE_MULTIPLIER);
            GameAudioController.instance.PlaySound(impactShipSound, GameSoundType.Game);
            Instantiate(boatHitParticles, transform.position, gameObject.transform.rotation).Play();
            // Returning here keeps the ground sound from also playing.
            gameObject.SetActive(false);
            return;
        }

        GameAudioController.instance.PlaySound(impactGroundSound, GameSoundType.Game);
        Instantiate(boatHitParticles, transform.position, gameObject.transform.rotation).Play();
        gameObject.SetActive(false);
    }

    private void OnDestroy()
    {
        // Each check skips sounds never created, as on the instance ball whose Start returned
        // early.
        if(impactGroundSound != null)
            Destroy(impactGroundSound.gameObject);

        if(impactShipSound != null)
            Destroy(impactShipSound.gameObject);

        if(cannonballSplash != null)
            Destroy(cannonballSplash.gameObject);
    }
}
