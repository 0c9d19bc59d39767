using UnityEngine;

/// <summary>
/// Chooses a fron a given array of sprites the one the SpriteRendere will display.
/// </summary>
public class RandomSprite : MonoBehaviour
{
    [SerializeField]
    private Sprite[] sprites;

	void Start ()
    {
        if (sprites.Length < 1)
            return;

        SpriteRenderer mySprite = GetComponent<SpriteRenderer>();
        if (!mySprite)
            return;

        // The int Range excludes the max, so every sprite can be picked.
        mySprite.sprite = sprites[Random.Range(0, sprites.Length)];
	}
}
