/*
 * Gives the camera bounds this object's sprite and scale, so clamping matches the scaled
 * background.
 */
using UnityEngine;

public class BackgroundManager : MonoBehaviour
{
    void Start()
    {
        Camera.main.GetComponent<CameraBound>().setBackground(GetComponent<SpriteRenderer>().sprite, new Vector2(transform.localScale.x, transform.localScale.y));
    }
}
