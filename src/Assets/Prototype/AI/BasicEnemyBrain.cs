/*
 * Simple enemy behaviour run on every physics step. The enemy aims and shoots through the weapon
 * controller when shooting is enabled. It then random-walks its steering value and fires any
 * cannon whose request flag is set.
 */
using UnityEngine;

public class BasicEnemyBrain : AIBoat
{
    public float attackRange = 10.0f;
    public bool canShoot;

    private void FixedUpdate()
    {
        // With canShoot false the boat only wanders; weaponController must be non-null when it is
        // true.
        if(canShoot)
        {
            weaponController.AimAndShoot(attackRange);
        }
        RandomMovement();
    }

    private void RandomMovement()
    {
        // Random.value lies in [0,1], so each step nudges steering by a value in [-0.125, 0.125].
        // The value drifts gradually instead of jumping.
        horizontalMovement += Random.value * 0.25f - 0.125f;
        // Example: steering at 0.95 plus a nudge of 0.1 gives 1.05, which is clamped to 1.
        horizontalMovement = Mathf.Clamp(horizontalMovement, -1f, 1f);
        boatController.SteerBoat(horizontalMovement);

        if (fireLeftCannon)
        {
            fireLeftCannon = false;
            // The boat's current velocity is passed along, presumably so the shot starts with the
            // ship's motion.
            weaponController.Fire(BoatWeaponController.WeaponName.LeftCannon, boatController.GetVelocity());
        }
        if (fireRightCannon)
        {
            fireRightCannon = false;
            weaponController.Fire(BoatWeaponController.WeaponName.RightCannon, boatController.GetVelocity());
        }
    }
}
