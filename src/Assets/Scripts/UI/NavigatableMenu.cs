/*
 * Holds a serialized array of Selectable elements; Awake and Update are empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class NavigatableMenu : MonoBehaviour
{
    [SerializeField] private Selectable[] selectables;
    
    void Awake()
    {
        
    }

    void Update()
    {
        
    }
}
