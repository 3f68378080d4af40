/*
 * Base class for computer-controlled boats. In Start it looks up the BoatController and
 * BoatWeaponController on the same GameObject and logs an error for any that are missing.
 * Subclasses use these references together with the shared steering value and cannon-fire flags.
 */
using UnityEngine;

public class AIBoat : MonoBehaviour
{
    protected BoatController boatController;
    protected BoatWeaponController weaponController;
    /// <summary>
    /// Steering input passed to BoatController.SteerBoat; BasicEnemyBrain keeps it between -1 and
    /// 1.
    /// </summary>
    protected float horizontalMovement;
    /// <summary>
    /// One-shot request flags: BasicEnemyBrain fires the matching cannon and clears the flag on the
    /// same physics step.
    /// </summary>
    protected bool fireLeftCannon;
    protected bool fireRightCannon;

    void Start()
    {
        boatController = GetComponent<BoatController>();
        if(boatController == null)
        {
            Debug.LogError("No Movement Controller found for PlayerInputController.");
        }
        weaponController = GetComponent<BoatWeaponController>();
        if (weaponController == null)
        {
            Debug.LogError("No Weapon Controller found for PlayerInputController.");
        }
    }


    void Update()
    {
        
    }
}
