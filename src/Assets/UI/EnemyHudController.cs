/*
 * Subclass of PlayerHudController that defines only empty Start and Update methods.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnemyHudController : PlayerHudController
{
    void Start()
    {
    }

    void Update()
    {
        
    }
}
