using UnityEngine;

/// <summary>
/// Flip a SpriteRenderer randomly in one or two axis.
/// </summary>
public class RandomFlip : MonoBehaviour
{
    // Public Members
    public bool flipX;
    public bool flipY;

	void Start ()
    {
        SpriteRenderer mySprite = GetComponent<SpriteRenderer>();
        if (!mySprite)
            return;

        if (flipX)
            mySprite.flipX = (Random.value < 0.5f);

        if (flipY)
            mySprite.flipY = (Random.value < 0.5f);
	}
}
