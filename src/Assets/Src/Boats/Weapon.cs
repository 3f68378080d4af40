/*
 * Holds one cannon's attack point, aiming dot, cannon ball and reload sound.
 */
using UnityEngine;

public class Weapon : ScriptableObject
{
    public Transform attackPoint;
    public GameObject aimingDot;
    public CannonBallController cannonBall;
    public AudioSource cannonReloadSound;
}
