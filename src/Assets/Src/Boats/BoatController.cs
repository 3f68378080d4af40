/*
 * Moves one boat with the wind, steers it, tracks its health and plays its sinking, for both AI
 * enemies and players. Unity calls Start once, then FixedUpdate on each physics step, which pushes
 * the Rigidbody2D along the boat's -right axis using the level's WindController, while input code
 * calls SteerBoat and ModifySail. Enemies set up their wind, HUD and impact sound in Start;
 * players are kept across scene loads and get these through GetLevelAssets. Damage from TakeDamage
 * or from collisions lowers currentHealth and mirrors it to the HUD, and reaching zero runs Die,
 * which stops the body and, after a one-second wait, deactivates an enemy or disables a player
 * until EnablePlayer.
 */
using System.Collections;
using UnityEngine;


public class BoatController : MonoBehaviour
{
    /// <summary>
    /// Start overwrites this with maxHealth, so the 100 here only holds until then.
    /// </summary>
    float currentHealth = 100;
    /// <summary>
    /// Fraction of full sail, kept between 0.01 and 1 by ModifySail; it scales both the sail's z
    /// size and the wind force, and starts at full sail.
    /// </summary>
    float sailLength = 1;
    [SerializeField]
    float steerMultiplier = 0.6f;
    /// <summary>
    /// Wind coefficient for how much to use the wind.
    /// </summary>
    const float WIND_CONSTANT = 10f;

    /// <summary>
    /// Coefficient to show how quickly the sail changes.
    /// </summary>
    const float SAIL_CHANGE_CONSTANT = 0.015f;

    /// <summary>
    /// Coefficient for how much the boat's speed adds to its turning.
    /// </summary>
    const float MAX_TURN_MODIFIER = 0.4f;

    /// <summary>
    /// SteerBoat divides the squared speed by this, so at a speed of about 2.55 (squared 6.49) the
    /// turn rate is 1.4 times the base.
    /// </summary>
    const float MAX_SPEED = 6.49f;

    /// <summary>
    /// Amount of velocity to allow to run into something before damaging.
    /// </summary>
    const float COLLISION_DAMAGE_THRESHOLD = 2f;

    /// <summary>
    /// Amount of velocity to allow to run into something before damaging in game stay.
    /// </summary>
    const float COLLISION_STAY_DAMAGE_THRESHOLD = 0.4f;

    /// <summary>
    /// Amonut of time to sink needed for animation
    /// </summary>
    const float TIME_TO_SINK = 1f;
    

    [SerializeField]
    Transform sailTransform;

    Vector3 lastPosition = Vector3.zero;

    [SerializeField]
    SpriteRenderer boatCircle;

    [SerializeField()]
    float maxHealth = 100;

    PlayerHudController hudController;

    Rigidbody2D rigidBody;

    /// <summary>
    /// Whether or not the boat is controlled by an AI.
    /// </summary>
    public bool IsEnemy = true;

    /// <summary>
    /// Cleared by DisablePlayer and set again by EnablePlayer; while false, MoveBoat adds no wind
    /// force.
    /// </summary>
    bool isEnabled = true;

    enum AnchorState
    {
        Raised = 0,
        Dropping = 1,
        Dropped = 2,
        Raising = 3
    }

    /// <summary>
    /// Starts as Raised, the enum's zero value.
    /// </summary>
    AnchorState anchorState;

    AudioSource boatImpactSound;
    
    public bool isDead;

    WindController windController;

    /// <summary>
    /// Stored by SetBoatColor and read by InitiatePlayerHUD, so the HUD gets the boat's color only
    /// if SetBoatColor ran first; otherwise it gets Color's default value.
    /// </summary>
    Color color;
    void Start()
    {
        // Only player boats survive scene loads; enemy boats are unloaded with their scene.
        if (!IsEnemy)
        {
            DontDestroyOnLoad(this);
        }
        currentHealth = maxHealth;
        rigidBody = GetComponent<Rigidbody2D>();

        if (rigidBody == null)
        {
            Debug.LogError("No Rigidbody in BoatController");
        }

        if (sailTransform == null)
        {
            Debug.LogError("Sail Transform not connected to BoatController Script");
        }

        // Enemies set up their level assets here; players get theirs later through GetLevelAssets,
        // which needs a player number.
        if (IsEnemy)
        {
            InstantiateEnemy();
        }
    }

    /// <summary>
    /// Adds health but never past maxHealth, e.g. 95 plus 20 with a maximum of 100 gives 100, then
    /// refreshes the HUD slider if there is one.
    /// </summary>
    public void Heal(float amount)
    {
        currentHealth += amount;

        if (currentHealth > maxHealth)
        {
            currentHealth = maxHealth;
        }

        if (hudController)
        {
            hudController.SetHealthSlider(currentHealth);
        }
    }

    /// <summary>
    /// Player-side counterpart of InstantiateEnemy: finds the wind, binds the HUD slot for
    /// playerNumber and takes its own copy of the impact sound.
    /// </summary>
    public void GetLevelAssets(int playerNumber)
    {
        GetWindController();
        InitiatePlayerHUD(playerNumber);
        boatImpactSound = GameAudioController.instance.GetBoatImpactSoundCopy();
    }

    /// <summary>
    /// Adds this boat to GameManager's enemy count, which SinkingAnimation later lowers, and uses
    /// the EnemyHudController on this object as the HUD, filling its health bar.
    /// </summary>
    void InstantiateEnemy()
    {
        GetWindController();
        GameManager.instance.AddEnemy();
        hudController = GetComponent<EnemyHudController>();
        hudController.SetHealthSlider(maxHealth, maxHealth);

        boatImpactSound = GameAudioController.instance.GetBoatImpactSoundCopy();
    }

    void InitiatePlayerHUD(int playerNumber)
    {
        const string TAG_HUD = "Hud";
        GameObject hud = GameObject.FindGameObjectWithTag(TAG_HUD); 

        if (hud == null)
        {
            Debug.LogError("Unable to find object tagged with " + TAG_HUD);
            return;
        }

        // The ?. turns a missing master component into the null check below.
        hudController = hud.GetComponent<PlayerHudMasterController>()?.GetPlayerHudByIndex(playerNumber);

        if (hudController == null)
        {
            Debug.LogError($"GameObject tagged with {TAG_HUD} does not contain PlayerHudController for PlayerNumber: {playerNumber}");
            return;
        }

        hudController.gameObject.SetActive(true);

        hudController.SetColor(color);

        hudController.SetHealthSlider(currentHealth, maxHealth);
    }

    /// <summary>
    /// The color is stored even when boatCircle is missing, so the HUD can still use it.
    /// </summary>
    public void SetBoatColor(Color color)
    {
        this.color = color;

        if (boatCircle == null)
        {
            Debug.LogError("No Circle object attached to Boat Controller, but trying to set color");
            return;
        }

        boatCircle.color = color;
    }

    void Update()
    {
        
    }

    void FixedUpdate()
    {
        MoveBoat();
    }

    /// <summary>
    /// Applies the knock-back force, then the damage; health is not clamped at zero, and any value
    /// at or below zero starts Die.
    /// </summary>
    public void TakeDamage(float damageAmount, Vector2 force)
    {
        rigidBody.AddForce(force);
        currentHealth -= damageAmount;

        if (hudController)
        {
            hudController.SetHealthSlider(currentHealth);
        }

        if (currentHealth <= 0)
        {
            Die();
        }
    }

    /// <summary>
    /// Turning off simulation stops the body's movement and its collisions while the sinking
    /// coroutine runs.
    /// </summary>
    public void Die()
    {
        Debug.Log(IsEnemy);
        isDead = true;
        rigidBody.simulated = false;
        hudController.ToggleHealthSlider(false);
        StartCoroutine(SinkingAnimation());
    }

    /// <summary>
    /// Waits TIME_TO_SINK (1 second) of frame time; a player then stays in the scene disabled,
    /// while an enemy is counted out of GameManager and deactivated.
    /// </summary>
    IEnumerator SinkingAnimation()
    {
        float currentTime = 0f;
        
        while (currentTime < TIME_TO_SINK)
        {
            currentTime += Time.deltaTime;

            yield return null;
        }

        if (!IsEnemy)
        {
            DisablePlayer();
        }
        else
        {
            GameManager.instance.RemoveEnemy();
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Keeps the object active so EnablePlayer can bring it back; only the collider, motion and
    /// wind force are switched off.
    /// </summary>
    void DisablePlayer()
    {
        isEnabled = false;
        GameManager.instance.RemovePlayer();
        GetComponent<Collider2D>().enabled = false;
        rigidBody.velocity = Vector3.zero;
    }

    /// <summary>
    /// Undoes Die and DisablePlayer: clears isDead, turns the collider and physics back on and
    /// zeroes velocity and rotation; currentHealth is left unchanged.
    /// </summary>
    public void EnablePlayer()
    {
        isDead = false;
        GetComponent<Collider2D>().enabled = true;
        rigidBody.velocity = Vector3.zero;
        rigidBody.rotation = 0f;
        rigidBody.simulated = true; 
        isEnabled = true;
    }

    /// <summary>
    /// Degrees turned per call are input times steerMultiplier times 1 + 0.4 * squared speed /
    /// 6.49; at speed 3 and input 1 that is 0.6 * (1 + 0.4 * 9 / 6.49), about 0.93.
    /// </summary>
    public void SteerBoat(float horizontalInput)
    {
        var sqrVelocity = rigidBody.velocity.sqrMagnitude;
        float correctionAmount = 1f + MAX_TURN_MODIFIER * (sqrVelocity / MAX_SPEED);
        transform.Rotate(Vector3.forward, horizontalInput * steerMultiplier * correctionAmount);
    }

    public void ModifySail(float verticalInput)
    {
        // Each call moves the sail by 0.015 per unit of input, so from full sail an input of -1
        // gives 0.985; the lower bound of 0.01 keeps some wind force even with the sail fully
        // reefed.
        sailLength += verticalInput * SAIL_CHANGE_CONSTANT;
        sailLength = Mathf.Clamp(sailLength, 0.01f, 1f);

        if (hudController)
        {
            hudController.SetSailSlider(sailLength);
        }

        // The HUD is updated before this check, so the sail value still changes when there is no
        // sail model.
        if (sailTransform == null) return;

        sailTransform.localScale = new Vector3 (1, 1, sailLength);
    }

    void MoveBoat()
    {
        if (!isEnabled) return;

        // A dropped or rising anchor holds the boat against the wind; while the anchor is raised
        // or dropping, the boat still sails.
        if (anchorState == AnchorState.Dropped || anchorState == AnchorState.Raising)
        {
            return;
        }

        if (windController == null) return;

        // Angle between the boat's heading (-right) and the wind's right axis, folded into 0 to
        // 180 degrees by Abs.
        float windDirection = Mathf.Abs(Vector2.SignedAngle(-transform.right, windController.gameObject.transform.right));

        // Scales thrust from 1 when running with the wind (0 degrees) to 0.75 at 90 degrees and
        // 0.5 head-on at 180 degrees, so it never falls below half.
        float windCorrection = .5f + .5f * (1f - (windDirection / 180f));

        // E.g. full sail, wind magnitude 1 and correction 1 with a 0.02 s step give a force of 0.2
        // per step.
        rigidBody.AddForce(-transform.right * sailLength * windController.magnitude * Time.fixedDeltaTime * windCorrection * WIND_CONSTANT);
    }

    /// <summary>
    /// When no object carries the LevelWind tag, windController is left as it was, and MoveBoat
    /// adds no wind force while it is null.
    /// </summary>
    public void GetWindController()
    {
        const string LevelWind = "LevelWind";
        GameObject wind = GameObject.FindGameObjectWithTag(LevelWind);

        if (wind == null)
        {
            Debug.LogError($"Unable to find wind object in level.. Using default\nObject should be tagged with \"{LevelWind}\"");
            return;
        }

        windController = wind.GetComponent<WindController>();
    }

    public Vector2 GetVelocity()
    {
        return rigidBody.velocity;
    }

    /// <summary>
    /// A hit where this boat, or failing that the other body, moves faster than 2 costs
    /// WIND_CONSTANT (10) health and plays the impact sound; each branch returns, so one contact
    /// deals damage at most once.
    /// </summary>
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (rigidBody.velocity.magnitude > COLLISION_DAMAGE_THRESHOLD)
        {
            TakeDamage(WIND_CONSTANT, Vector2.zero);
            GameAudioController.instance.PlaySound(boatImpactSound, GameSoundType.Game);
            return;
        }

        if (collision.gameObject.TryGetComponent(out Rigidbody2D rbObject))
        {
            if (rbObject.velocity.magnitude > COLLISION_DAMAGE_THRESHOLD)
            {
                TakeDamage(WIND_CONSTANT, Vector2.zero);
                GameAudioController.instance.PlaySound(boatImpactSound, GameSoundType.Game);
                return;
            }
        }
    }

    /// <summary>
    /// Touching something while moving faster than 0.4 costs 0.1 health on each physics step the
    /// contact lasts, with no sound.
    /// </summary>
    private void OnCollisionStay2D(Collision2D collision)
    {
        if (rigidBody.velocity.magnitude > COLLISION_STAY_DAMAGE_THRESHOLD)
        {
            TakeDamage(0.1f, Vector2.zero);
            return;
        }
    }

    void OnDestroy()
    {

    }
}
