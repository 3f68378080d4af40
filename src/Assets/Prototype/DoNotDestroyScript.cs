/*
 * Keeps the first object carrying this component alive across scene loads. Later copies remove
 * only this component, not their GameObject.
 */
using UnityEngine;

public class DoNotDestroyScript : MonoBehaviour
{
    public static DoNotDestroyScript instance;
    void Start()
    {
        if(instance == null)
        {
            instance = this;
        } 
        else
        {
            // Destroy(this) removes the component alone, so a duplicate GameObject stays in the
            // scene without persistence.
            Destroy(this);
            return;
        }
        DontDestroyOnLoad(gameObject);
    }
}
