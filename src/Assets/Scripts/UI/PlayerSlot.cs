/*
 * Lobby slot data pairing a slot index with its background image. LobbyController creates one at
 * runtime for each slot.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerSlot : ScriptableObject
{
    public int index;

    public Image playerBackgroundImage;



}
