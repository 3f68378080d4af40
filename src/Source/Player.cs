/*
 * Holds one joined player's data: slot index, colour, and references to that player's input, boat
 * and weapon components.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class Player : ScriptableObject
{
    public PlayerInput input = null;
    public InputDevice device = null;
    public int playerIndex = -1;
    public Color color = Color.green;

    public PlayerInput playerInput = null;
    public BoatController boatController = null;
    public BoatWeaponController weaponController = null;
}
