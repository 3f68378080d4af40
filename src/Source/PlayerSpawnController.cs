/*
 * At scene start, places each player slot at the matching inspector spawn point, slot i at
 * transforms[i], through GameManager.SetPlayerPosition.
 */
using UnityEngine;

public class PlayerSpawnController : MonoBehaviour
{
    [SerializeField]
    private Transform[] transforms;

    // Start is called before the first frame update
    void Start()
    {
        if(transforms == null || transforms.Length == 0)
        {
            Debug.LogError("No Player Spawn Positions Set");
        }

        for(int i = 0; i < transforms.Length; i++)
        {
            GameManager.instance.SetPlayerPosition(i, transforms[i]);
        }
    }

}
