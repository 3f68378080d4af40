/*
 * Looks up one player's HUD by slot index from an inspector-assigned array. It logs an error and
 * returns null when the index is negative or not less than the array length.
 */
using UnityEngine;

public class PlayerHudMasterController : MonoBehaviour
{

    [SerializeField]
    private PlayerHudController[] playerHuds;

    public PlayerHudController GetPlayerHudByIndex(int index)
    {
        if(index < 0)
        {
            Debug.LogError(string.Format("PlayerHud index must be greater than 0.. Actual Value: {0}", index));
            return null;
        }

        if(index >= playerHuds.Length) 
        { 
            Debug.LogError(string.Format("PlayerHud index must be less than {0}.. Actual Value: {1}", playerHuds.Length, index)); 
            return null; 
        }

        return playerHuds[index];

    }

}
