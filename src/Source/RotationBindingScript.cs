/*
 * Each frame copies the target's Euler rotation onto this object and adds fixed per-axis offsets,
 * so the object turns with the target at a constant angle from it.
 */
using UnityEngine;

public class RotationBindingScript : MonoBehaviour
{
    [SerializeField]
    private Transform target;

    [SerializeField]
    private float deltaX;
    [SerializeField]
    private float deltaY;
    [SerializeField]
    private float deltaZ;

    private void Start()
    {
      
    }

    private void Update()
    {
        gameObject.transform.rotation = Quaternion.Euler(target.transform.rotation.eulerAngles.x + deltaX, target.transform.rotation.eulerAngles.y + deltaY, target.transform.rotation.eulerAngles.z + deltaZ);
    }

}
