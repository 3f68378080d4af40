/*
 * Runs a boat's two cannon broadsides, left and right: aiming shows dots where shots would land,
 * firing launches cannon balls, and a reload timer gates the next shot. Start builds one Weapon
 * per serialized attack point, each with its own aiming dot, cannon ball and reload sound kept
 * across scene loads, and OnDestroy destroys them. Aim and then Fire drive one side at a time,
 * while AimAndShoot fires a side on its own when a ray from one of its cannons meets an object
 * with a PlayerInputController. Each side has its own WeaponState, moved between Ready, AimReady,
 * Fire, Reload and AimReload by the aim, fire and reload coroutines.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BoatWeaponController : MonoBehaviour
{
    /// <summary>
    /// Selects which side Aim and Fire act on.
    /// </summary>
    public enum WeaponName
    {
        LeftCannon = 0,
        RightCannon = 1,
    }

    /// <summary>
    /// Ready and AimReady can fire; Reload and AimReload are waiting out the reload. The Aim
    /// variants also keep the dots shown, and Fire lasts only until the reload coroutine sets
    /// Reload in the same call.
    /// </summary>
    private enum WeaponState
    {
        Ready = 0,
        AimReady = 1,
        Fire = 2,
        Reload = 3,
        AimReload = 4
    }

    /// <summary>
    /// Reach of the aiming rays, and the distance at which a dot is shown when nothing on the
    /// GameGround layer is hit.
    /// </summary>
    const float CANNON_ATTACK_RANGE = 12f;

    /// <summary>
    /// Aiming rays start 0.2 ahead of the attack point, and fired balls start 0.1 ahead.
    /// </summary>
    const float AIM_SPOT_CLOSE_RANGE_BUFFER = .2f;
    const float CANNON_ATTACK_CLOSE_BUFFER = .1f;

    /// <summary>
    /// Seconds of frame time per reload.
    /// </summary>
    const float CANNON_RELOAD_TIME = 4f;

    /// <summary>
    /// Multiplies the attack point's unit up vector to give the launch velocity handed to
    /// FireCannonBall.
    /// </summary>
    const float CANNON_FIRE_VELOCITY = 800f;

    /// <summary>
    /// The length of each array sets the number of cannons on that side, and each point's up axis
    /// is its firing direction.
    /// </summary>
    [SerializeField]
    Transform[] leftCannonAttackPoints;

    [SerializeField]
    Transform[] rightCannonAttackPoints;

    /// <summary>
    /// One fire sound per side, parented to the boat; reload sounds exist once per cannon instead.
    /// </summary>
    AudioSource leftCannonFireSound;
    AudioSource rightCannonFireSound;

    /// <summary>
    /// Template taken from the scene's AimingDot-tagged object; each cannon gets its own clone.
    /// </summary>
    GameObject aimingDot;

    /// <summary>
    /// CannonBallController.instance, used as the template cloned for every cannon.
    /// </summary>
    CannonBallController cannonBall;

    public bool isEnemy;

    PlayerHudController hudController;

    /// <summary>
    /// Index-matched to the attack point arrays and built in InitiateBoatWeapons.
    /// </summary>
    Weapon[] leftCannons;
    Weapon[] rightCannons;

    /// <summary>
    /// Both start at Ready, the enum's zero value.
    /// </summary>
    WeaponState leftCannonState;
    WeaponState rightCannonState;

    /// <summary>
    /// CannonBallController.instance must exist when this Start runs, or the cannons get no parts.
    /// </summary>
    void Start()
    {
        cannonBall = CannonBallController.instance;
        aimingDot = GameObject.FindGameObjectWithTag("AimingDot");
        InitiateBoatWeapons();
    }

    private void Awake()
    {
    }

    void OnDestroy()
    {
        // Both arrays are created together in InitiateBoatWeapons, so a null left array means no
        // setup ran.
        if (leftCannons == null) return;

        foreach (var cannon in leftCannons)
        {
            if (cannon.aimingDot != null)
            {
                Destroy(cannon.aimingDot.gameObject);
            }

            if (cannon.cannonBall != null)
            {
                Destroy(cannon.cannonBall.gameObject);
            }

            if (cannon.cannonReloadSound != null)
            {
                Destroy(cannon.cannonReloadSound.gameObject);
            }
        }

        if (rightCannons == null) return;

        foreach (var cannon in rightCannons)
        {
            if (cannon.aimingDot != null)
            {
                Destroy(cannon.aimingDot.gameObject);
            }

            if (cannon.cannonBall != null)
            {
                Destroy(cannon.cannonBall.gameObject);
            }

            if (cannon.cannonReloadSound != null)
            {
                Destroy(cannon.cannonReloadSound.gameObject);
            }
        }
    }

    /// <summary>
    /// Enemies use the EnemyHudController on this object; players look up their slot in the
    /// Hud-tagged master by playerNumber. For players this must run before firing, since the reload
    /// coroutines call hudController when isEnemy is false.
    /// </summary>
    public void InitiateWeaponsHUD(int playerNumber)
    {
        if (isEnemy)
        {
            hudController = GetComponent<EnemyHudController>();
            return;
        }

        const string TAG_HUD = "Hud";
        GameObject hud = GameObject.FindGameObjectWithTag(TAG_HUD);

        if (hud == null)
        {
            Debug.LogError("Unable to fine object tagged with " + TAG_HUD);
            return;
        }

        hudController = hud.GetComponent<PlayerHudMasterController>()?.GetPlayerHudByIndex(playerNumber);

        if (hudController == null)
        {
            Debug.LogError($"GameObject tagged with {TAG_HUD} does not contain PlayerHudController");
            return;
        }
    }

    void InitiateBoatWeapons()
    {
        // The arrays are sized before the checks below, so they match the attack point counts even
        // if setup returns early.
        leftCannons = new Weapon[leftCannonAttackPoints.Length];
        rightCannons = new Weapon[rightCannonAttackPoints.Length];

        // Only players need the scene's AimingDot object for this check to pass.
        if (aimingDot == null && !isEnemy)
        {
            Debug.LogError("Aiming Dot is not populated");
            return;
        }

        if (cannonBall == null)
        {
            Debug.LogError("Cannon Ball is not populated");
            return;
        }

        leftCannonFireSound = GameAudioController.instance.GetCannonFireSoundCopy();
        leftCannonFireSound.transform.parent = gameObject.transform;
        rightCannonFireSound = GameAudioController.instance.GetCannonFireSoundCopy();
        rightCannonFireSound.transform.parent = gameObject.transform;

        for (var i = 0; i < leftCannons.Length; i++)
        {
            // Each dot is cloned, kept across scene loads and hidden until aiming starts.
            GameObject obj = Instantiate(aimingDot);
            DontDestroyOnLoad(obj);
            obj.SetActive(false);

            // Weapon is a ScriptableObject, so it is made with CreateInstance rather than new.
            leftCannons[i] = ScriptableObject.CreateInstance<Weapon>();
            leftCannons[i].attackPoint = leftCannonAttackPoints[i];
            leftCannons[i].aimingDot = obj;
            leftCannons[i].cannonBall = Instantiate(cannonBall);
            DontDestroyOnLoad(leftCannons[i].cannonBall);
            leftCannons[i].cannonBall.gameObject.SetActive(true);
            leftCannons[i].cannonReloadSound = GameAudioController.instance.GetCannonReloadedSoundCopy();
            DontDestroyOnLoad(leftCannons[i].cannonReloadSound);
        }

        for (var i = 0; i < rightCannons.Length; i++)
        {
            GameObject obj = Instantiate(aimingDot);
            DontDestroyOnLoad(obj);
            obj.SetActive(false);

            
            rightCannons[i] = ScriptableObject.CreateInstance<Weapon>();
            rightCannons[i].attackPoint = rightCannonAttackPoints[i];
            rightCannons[i].aimingDot = obj;
            rightCannons[i].cannonBall = Instantiate(cannonBall);
            DontDestroyOnLoad(rightCannons[i].cannonBall);
            rightCannons[i].cannonBall.gameObject.SetActive(true);
            rightCannons[i].cannonReloadSound = GameAudioController.instance.GetCannonReloadedSoundCopy();
            DontDestroyOnLoad(rightCannons[i].cannonReloadSound);
        }
    }

    void Update()
    {
        
    }

    /// <summary>
    /// Each call starts a new aiming coroutine; a second call while already aiming hits the state
    /// check inside and ends at once.
    /// </summary>
    public void Aim(WeaponName weaponName)
    {
        if (weaponName == WeaponName.LeftCannon)
        {
            StartCoroutine(AimLeftCannons());
            return;
        }

        if (weaponName == WeaponName.RightCannon)
        {
            StartCoroutine(AimRightCannons());
        }
    }

    IEnumerator AimLeftCannons()
    {
        // Aiming can start while ready or while reloading; in Fire or while already aiming, the
        // coroutine quits.
        if (leftCannonState == WeaponState.Ready)
        {
            leftCannonState = WeaponState.AimReady;
        }
        else if (leftCannonState == WeaponState.Reload)
        {
            leftCannonState = WeaponState.AimReload;
        }
        else
        {
            yield break;
        }

        // Repeats each frame until a Fire call moves the state to Fire or Reload; a reload that
        // finishes during aiming turns AimReload into AimReady, and the loop keeps going.
        while(leftCannonState == WeaponState.AimReady || leftCannonState == WeaponState.AimReload)
        {
            foreach (var cannon in leftCannons)
            {
                // Casts only against GameGround, so the dot sits on the first ground hit within 12
                // units, or at the full 12 units when there is none.
                var hit = Physics2D.Raycast(cannon.attackPoint.position + (cannon.attackPoint.up * AIM_SPOT_CLOSE_RANGE_BUFFER), cannon.attackPoint.up, CANNON_ATTACK_RANGE, LayerMask.GetMask("GameGround"));

                cannon.aimingDot.SetActive(true);

                if (hit.collider == null)
                {
                    cannon.aimingDot.transform.position = cannon.attackPoint.position + (cannon.attackPoint.up * CANNON_ATTACK_RANGE); 
                    continue;
                }

                cannon.aimingDot.transform.position = hit.point;
            }

            yield return null;
        }
    }

    /// <summary>
    /// Same as AimLeftCannons for the right side.
    /// </summary>
    IEnumerator AimRightCannons()
    {
        if (rightCannonState == WeaponState.Ready)
        {
            rightCannonState = WeaponState.AimReady;
        }
        else if (rightCannonState == WeaponState.Reload)
        {
            rightCannonState = WeaponState.AimReload;
        }
        else
        {
            yield break;
        }

        while(rightCannonState == WeaponState.AimReady || rightCannonState == WeaponState.AimReload)
        {
            foreach (var cannon in rightCannons)
            {
                var hit = Physics2D.Raycast(cannon.attackPoint.position + (cannon.attackPoint.up * AIM_SPOT_CLOSE_RANGE_BUFFER), cannon.attackPoint.up, CANNON_ATTACK_RANGE, LayerMask.GetMask("GameGround"));

                cannon.aimingDot.SetActive(true);

                if (hit.collider == null)
                {
                    cannon.aimingDot.transform.position = cannon.attackPoint.position + (cannon.attackPoint.up * CANNON_ATTACK_RANGE); 
                    continue;
                }

                cannon.aimingDot.transform.position = hit.point;
            }

            yield return null;
        }
    }

    void FireLeftCannons(Vector2 boatVelocity)
    {
        // Firing during AimReload only cancels aiming, and the side stays in Reload; only Ready or
        // AimReady can shoot.
        if (leftCannonState == WeaponState.AimReload)
        {
            leftCannonState = WeaponState.Reload;
            DisableAimingDots(leftCannons);

            return;
        }

        else if (leftCannonState != WeaponState.Ready && leftCannonState != WeaponState.AimReady)
        {
            return;
        }

        leftCannonState = WeaponState.Fire;
        // The sound plays once per side, whatever the cannon count, and every cannon on the side
        // fires in this call.
        GameAudioController.instance.PlaySound(leftCannonFireSound, GameSoundType.Game);

        DisableAimingDots(leftCannons);

        foreach (var cannon in leftCannons)
        {
            if (ParticleController.instance != null)
            {
                PlayParticles(cannon.attackPoint.position, ParticleController.instance.FireCannonParticles());
            }
            
            // The ball starts 0.1 ahead of the point with velocity up * 800; the third argument is
            // the boat's z angle plus 90 here and minus 90 on the right side.
            cannon.cannonBall.FireCannonBall(cannon.attackPoint.position + cannon.attackPoint.up * CANNON_ATTACK_CLOSE_BUFFER, cannon.attackPoint.up * CANNON_FIRE_VELOCITY, gameObject.transform.rotation.eulerAngles.z + 90);
        }

        // ReloadLeftCannons runs up to its first yield inside this call, so the state is already
        // Reload when this method returns.
        StartCoroutine(ReloadLeftCannons());
    }

    /// <summary>
    /// Spawns a copy of the particle template at the point, keeping the template's own rotation,
    /// and plays it; null particles do nothing.
    /// </summary>
    void PlayParticles(Vector3 position, ParticleSystem particles)
    {
        if (particles == null) return;

        var particle = Instantiate(particles, position, particles.transform.rotation);
        particle.Play();
    }
    
    /// <summary>
    /// Same as FireLeftCannons, with minus 90 added to the boat's angle for the ball.
    /// </summary>
    void FireRightCannons(Vector2 boatVelocity)
    {
        if (rightCannonState == WeaponState.AimReload)
        {
            rightCannonState = WeaponState.Reload;
            DisableAimingDots(rightCannons);

            return;
        }
        
        if (rightCannonState != WeaponState.Ready && rightCannonState != WeaponState.AimReady)
        {
            return;
        }

        rightCannonState = WeaponState.Fire;
        GameAudioController.instance.PlaySound(rightCannonFireSound, GameSoundType.Game);

        DisableAimingDots(rightCannons);

        foreach (var cannon in rightCannons)
        {
            if (ParticleController.instance != null)
            {
                PlayParticles(cannon.attackPoint.position, ParticleController.instance.FireCannonParticles());
            }
            cannon.cannonBall.FireCannonBall(cannon.attackPoint.position + cannon.attackPoint.up * CANNON_ATTACK_CLOSE_BUFFER, cannon.attackPoint.up * CANNON_FIRE_VELOCITY, gameObject.transform.rotation.eulerAngles.z - 90);
        }

        StartCoroutine(ReloadRightCannons());
    }

    /// <summary>
    /// Counts frame time up to 4 seconds and feeds currentTime / 4 to a player's left slider each
    /// frame, e.g. 0.5 after 2 seconds, then sets it to 1 and plays the HUD reload animation.
    /// </summary>
    IEnumerator ReloadLeftCannons()
    {
        leftCannonState = WeaponState.Reload;

        float currentTime = 0f;

        if (!isEnemy)
        {
            hudController.SetLeftCannonSlider(0f);
        }

        while(currentTime < CANNON_RELOAD_TIME)
        {
            if (!isEnemy)
            {
                hudController.SetLeftCannonSlider(currentTime / CANNON_RELOAD_TIME);
            }
            currentTime += Time.deltaTime;

            yield return null;
        }

        if (!isEnemy)
        {
            hudController.SetLeftCannonSlider(1f);
            hudController.TriggerLeftCannonReloadAnimation();
        }

        // When aiming began during the reload, the state becomes AimReady and aiming goes on, so
        // the next Fire shoots.
        if (leftCannonState == WeaponState.AimReload)
        {
            leftCannonState = WeaponState.AimReady;
        }
        else
        {
            leftCannonState = WeaponState.Ready;
        }

        PlayReloadSounds(leftCannons);
    }

    /// <summary>
    /// Every cannon plays its own reload sound, so a side with three cannons plays three.
    /// </summary>
    void PlayReloadSounds(Weapon[] cannons)
    {
        foreach (var cannon in cannons)
        {
            if (cannon.cannonReloadSound != null)
            {
                GameAudioController.instance.PlaySound(cannon.cannonReloadSound, GameSoundType.Game);
            }
        }
    }

    /// <summary>
    /// Same timing as ReloadLeftCannons, driving the right slider.
    /// </summary>
    IEnumerator ReloadRightCannons()
    {
        rightCannonState = WeaponState.Reload;
        float currentTime = 0f;

        if (!isEnemy)
        {
            hudController.SetRightCannonSlider(0f);
        }

        while(currentTime < CANNON_RELOAD_TIME)
        {
            if (!isEnemy)
            {
                hudController?.SetRightCannonSlider(currentTime / CANNON_RELOAD_TIME);
            }
            currentTime += Time.deltaTime;

            yield return null;
        }

        if (!isEnemy)
        {
            hudController.SetRightCannonSlider(1f);
            hudController.TriggerRightCannonReloadAnimation();
        }

        if (rightCannonState == WeaponState.AimReload)
        {
            rightCannonState = WeaponState.AimReady;
        }
        else
        {
            rightCannonState = WeaponState.Ready;
        }

        PlayReloadSounds(rightCannons);
    }

    /// <summary>
    /// Hides the dots of one side; both fire methods call it, whether or not a shot is made.
    /// </summary>
    void DisableAimingDots(Weapon[] weapons)
    {
        foreach (var cannon in weapons)
        {
            cannon.aimingDot.SetActive(false);
        }
    }

    /// <summary>
    /// A WeaponName matching neither side does nothing.
    /// </summary>
    public void Fire(WeaponName weaponName, Vector2 boatVelocity)
    {
        if (weaponName == WeaponName.LeftCannon)
        {
            FireLeftCannons(boatVelocity);
        }

        if (weaponName == WeaponName.RightCannon)
        {
            FireRightCannons(boatVelocity);
        }
    }

    /// <summary>
    /// Returns unless both sides have at least one cannon. Rays here hit every layer up to
    /// attackRange, and the first ray whose collider has a PlayerInputController fires its whole
    /// side; later matches on that side find it in Reload and do nothing.
    /// </summary>
    public void AimAndShoot(float attackRange)
    {
        if (leftCannons == null || leftCannons.Length == 0) return;

        if (rightCannons == null || rightCannons.Length == 0) return;

        foreach (var cannon in leftCannons)
        {
            var hit = Physics2D.Raycast(cannon.attackPoint.position + (cannon.attackPoint.up * AIM_SPOT_CLOSE_RANGE_BUFFER), cannon.attackPoint.up, attackRange);
            

            if (hit.collider != null && hit.collider.gameObject.GetComponent<PlayerInputController>() != null)
            {
                FireLeftCannons(Vector2.zero);
            }
        }

        foreach (var cannon in rightCannons)
        {
            var hit = Physics2D.Raycast(cannon.attackPoint.position + (cannon.attackPoint.up * AIM_SPOT_CLOSE_RANGE_BUFFER), cannon.attackPoint.up, attackRange);
            

            if (hit.collider != null && hit.collider.gameObject.GetComponent<PlayerInputController>() != null)
            {
                FireRightCannons(Vector2.zero);
            }
        }
    }
}
