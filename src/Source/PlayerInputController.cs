/*
 * Turns Input System callbacks for one player's boat into steering, sail and cannon commands. The
 * callback handlers only store stick values and one-shot flags. FixedUpdate then applies the
 * stored steering and sail values to the BoatController each physics step, and acts on each flag
 * once, so aim and fire calls run in step with physics. Lobby callbacks send start and cancel to
 * the GameManager depending on the player number, and pause looks up the tagged pause menu.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class PlayerInputController : MonoBehaviour
{
    /// <summary>
    /// A gamepad trigger value at or above this counts as pressed. For example, 0.25 aims, and
    /// falling back to 0.1 after that press fires.
    /// </summary>
    private const float TRIGGER_ACTUATION_CONSTANT = 0.19f;

    /// <summary>
    /// Slot index set by PlayerInputManagerController when the player joins, and -1 until then.
    /// Player 0 alone can start co-op or return to the main menu from the lobby.
    /// </summary>
    public int playernumber = -1;

    private BoatController boatController;
    private BoatWeaponController weaponController;

    /// <summary>
    /// Latest stick values, applied again on every physics step until a new callback changes them.
    /// </summary>
    private float horizontalMovement = 0f;
    private float sailLengthMovement = 0f;
    /// <summary>
    /// One-shot requests set by the input callbacks and cleared by FixedUpdate once acted on.
    /// </summary>
    private bool aimLeftCannon = false;
    private bool fireLeftCannon = false;
    private bool aimRightCannon = false;
    private bool fireRightCannon = false;

    /// <summary>
    /// Record that a press was seen, so a release fires only after an aim. A release with no
    /// earlier press does nothing.
    /// </summary>
    private bool leftTriggerDown;
    private bool rightTriggerDown;

    private void Start()
    {
        // Both controllers are looked up on this same GameObject; a missing one is only logged.
        boatController = GetComponent<BoatController>();
        if (boatController == null)
        {
            Debug.LogError("No Movement Controller found for PlayerInputController.");
        }

        weaponController = GetComponent<BoatWeaponController>();
        if (weaponController == null)
        {
            Debug.LogError("No Weapon Controller found for PlayerInputController.");
        }
    }

    // Update is called once per frame
    void Update()
    {
    }

    void FixedUpdate()
    {

        // Because the stored values are used every step, holding a stick keeps steering or
        // trimming the sail without new callbacks.
        boatController.SteerBoat(horizontalMovement);
        boatController.ModifySail(sailLengthMovement);

        if (aimLeftCannon)
        {
            // Each flag is cleared as it is handled, so any number of callbacks between two
            // physics steps still produce one aim or one fire.
            aimLeftCannon = false;
            weaponController.Aim(BoatWeaponController.WeaponName.LeftCannon);
        }

        if (fireLeftCannon)
        {
            fireLeftCannon = false;
            // Fire is passed the boat's current velocity, read from BoatController at the moment
            // of firing.
            weaponController.Fire(BoatWeaponController.WeaponName.LeftCannon, boatController.GetVelocity());
        }

        if (aimRightCannon)
        {
            aimRightCannon = false;
            weaponController.Aim(BoatWeaponController.WeaponName.RightCannon);
        }

        if (fireRightCannon)
        {
            fireRightCannon = false;
            weaponController.Fire(BoatWeaponController.WeaponName.RightCannon, boatController.GetVelocity());
        }
    }

    private void AwaitInput()
    {



    }

    private void KeyboardInput()
    {
        
    }

    public void StartPressedUI(InputAction.CallbackContext context)
    {
        // Start does anything only in the Lobby state and only for player 0; presses from other
        // players are ignored.
        if(GameManager.instance.GetState() == GameManagerStates.Lobby)
        {
            if(playernumber == 0)
            {
                GameManager.instance.StartCoop();
            }
        }
    }

    public void CancelPressedUI(InputAction.CallbackContext context)
    {
        // In the lobby, player 0 cancelling loads the main menu, while any other player only gives
        // up their own slot.
        if (GameManager.instance.GetState() == GameManagerStates.Lobby)
        {
            if (playernumber == 0)
            {
                GameManager.instance.LoadMainMenu();
            }
            else
            {
                GameManager.instance.UnJoinPlayer(playernumber);
            }
        }
    }

    /// <summary>
    /// A pressed value sets aim, and the release that follows fires once; press and release are
    /// tracked through leftTriggerDown.
    /// </summary>
    public void PlayerShootLeftCannonMouse(InputAction.CallbackContext context)
    {
        if(context.ReadValueAsButton() == true)
        {
            aimLeftCannon = true;
            leftTriggerDown = true;
        }
        else
        {
            if(leftTriggerDown == true)
            {
                fireLeftCannon = true;
                leftTriggerDown = false;
            }
        }

    }

    /// <summary>
    /// Follows the same press and release cycle as the mouse handler, except that pressed means the
    /// analogue value reaches TRIGGER_ACTUATION_CONSTANT.
    /// </summary>
    public void PlayerShootLeftCannonGamepad(InputAction.CallbackContext context)
    {
        if(context.ReadValue<float>() >= TRIGGER_ACTUATION_CONSTANT)
        {
            aimLeftCannon = true;
            leftTriggerDown = true;
        }
        else
        {
            if(leftTriggerDown == true)
            {
                fireLeftCannon = true;
                leftTriggerDown = false;
            }
        }
    }

    public void PlayerShootRightCannonMouse(InputAction.CallbackContext context)
    {
        if (context.ReadValueAsButton() == true)
        {
            aimRightCannon = true;
            rightTriggerDown = true;
        }
        else
        {
            if (rightTriggerDown == true)
            {
                fireRightCannon = true;
                rightTriggerDown = false;
            }
        }
    }

    public void PlayerShootRightCannonGamepad(InputAction.CallbackContext context)
    {
        if (context.ReadValue<float>() >= TRIGGER_ACTUATION_CONSTANT)
        {
            aimRightCannon = true;

            rightTriggerDown = true;
        }
        else
        {
            if (rightTriggerDown == true)
            {
                fireRightCannon = true;
                rightTriggerDown = false;
            }
        }
    }

    /// <summary>
    /// Acts only on the pressed value. The pause menu is found by tag on each press, nothing
    /// happens if it or its script is absent, and the player number is passed to Pause.
    /// </summary>
    public void PlayerPause(InputAction.CallbackContext context)
    {
        if(context.ReadValueAsButton() == true)
        {
            GameObject pauseMenu = GameObject.FindGameObjectWithTag("PauseMenu");
            if (pauseMenu != null)
            {
                PauseMenuScript pauseMenuScript = pauseMenu.GetComponent<PauseMenuScript>();
                if (pauseMenuScript != null)
                {
                    pauseMenuScript.Pause(playernumber);
                }
            }
        }
    }

    public void PlayerMove(InputAction.CallbackContext context)
    {
        Vector2 movement = context.ReadValue<Vector2>();
        // Only the x axis steers; this action's y axis is ignored here.
        horizontalMovement = movement.x;
    }

    public void PlayerAdjustSail(InputAction.CallbackContext context)
    {
        Vector2 movement = context.ReadValue<Vector2>();
        // Only the y axis of this stick changes sail length.
        sailLengthMovement = movement.y;
    }

    enum InputType
    {
        None,
        Keyboard,
        Controller
    }

    public void ControllerDisconnect()
    {
        // nothing       
    }

    public void ControllerReconnect()
    {
        // nothing
    }

    public void ChangedControls()
    {
        // nothing
    }

}
