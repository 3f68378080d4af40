using UnityEngine;

public class WindController : MonoBehaviour
{

    /// <summary>
    /// Degrees around z. The transform only follows this value in Start and SetWindDirection.
    /// </summary>
    public float direction = 40;
    public float magnitude = 10;

    // Start is called before the first frame update
    void Start()
    {
        transform.rotation = Quaternion.Euler(0, 0, direction);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public float GetDirection()
    {
        return direction;
    }

    public float GetMagnitude()
    {
        return magnitude;
    }

    /// <summary>
    /// Use this instead of writing direction directly, so the transform stays in sync.
    /// </summary>
    public void SetWindDirection(float rotation)
    {
        direction = rotation;
        transform.rotation = Quaternion.Euler(0, 0, direction);
    }
}
