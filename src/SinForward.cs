using UnityEngine;

/// <summary>
/// Right and left forward oscillating movement in 2D.
/// </summary>
public class SinForward : MonoBehaviour
{
    private Vector3 origin;

    // Public Members
    public float forwardDistance = 1;
    public float speed = 1.0f;

    void Awake(){
        // The origin is fixed in Awake; moving the object later is overwritten every frame.
        origin = transform.position;
    }

    void Update()
    {
        // Moves along local up, from -forwardDistance to +forwardDistance; a full cycle takes
        // 2π/speed seconds.
        transform.position = origin + transform.up * Mathf.Sin(Time.time * speed) * forwardDistance;
    }
}
