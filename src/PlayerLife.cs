using UnityEngine;
using System.Collections;

/// <summary>
/// Handles player receiving damages.
/// </summary>
public class PlayerLife : MonoBehaviour
{
    PlayerController myPlayer;
    SpriteRenderer mySprite;

    // Share variables
    [HideInInspector]
    public int currentLifes;

    // Local members
    bool blinking;

    // Public members
    public int maxLifes = 3;
    /// <summary>
    /// Seconds of invulnerability after a hit; takeDamage ignores hits while blinking.
    /// </summary>
    public float blinkDuration = 1.0f;
    /// <summary>
    /// With 1.0 and 0.1 the sprite alternates red and white about ten times.
    /// </summary>
    public float blinkInterval = 0.1f;

    [SerializeField]
    AudioClip[] hurtSounds;

    void Awake()
    {
        // Init vars
        myPlayer = GetComponent<PlayerController>();
        mySprite = GetComponent<SpriteRenderer>();
        // Set in Awake so Start can draw a full health bar.
        currentLifes = maxLifes;        
    }

    void Start(){
        refreshHealthBar();
    }

    /// <summary>
    /// Handles collisions with monsters (handle their attaks).
    /// </summary>
    void OnCollisionEnter2D(Collision2D other)
	{
        // Check if collided object is a monster.
        Monster monster = other.gameObject.GetComponent<Monster>();
        // Dead monsters still colliding deal no damage.
        if (monster && monster.myHealth.IsAlive())
            takeDamage(1);
        
	}

    /// <summary>
    /// Apply damage to the player.
    /// </summary>
    public void takeDamage(int value = 1)
    {    	    	
    	// Invulnerability window: hits during the blink are dropped, not queued.
    	if (blinking)
    		return;

        // Once at zero, further hits are ignored so die() runs only once.
        if (currentLifes <= 0)
            return;

        currentLifes -= value;

        refreshHealthBar();

        if (currentLifes > 0){
            StartCoroutine(blink());
            // hurtSounds must hold at least one clip, or indexing fails on the first non-lethal
            // hit.
            GetComponent<AudioSource>().PlayOneShot(hurtSounds[Random.Range(0, hurtSounds.Length)]);
        }else{
            myPlayer.die();
        }
	}

    /// <summary>
    /// Player blinking state - red player every 0.1 seconds for 1 seconds.
    /// </summary>
	IEnumerator blink()
    {
        // Set before the loop so takeDamage sees the window from the first frame.
        blinking = true;

        float startTime = Time.time;
        bool colorIsWhite = true;
        while (startTime + blinkDuration > Time.time)
        {
            if (colorIsWhite)
                mySprite.color = Color.red;
            else
                mySprite.color = Color.white;

            colorIsWhite = !colorIsWhite;

            yield return new WaitForSeconds(blinkInterval);
        }

        // Always ends white, whatever phase the loop stopped in.
        mySprite.color = Color.white;
        blinking = false;
    }

    void refreshHealthBar(){
        // Example: 2 of 3 lives fills two-thirds of the bar.
        LevelManager.instance.UI_Hud.healthBarFilled.fillAmount = (float)currentLifes / (float)maxLifes;
    }  

    public void Heal(int lifes){
        currentLifes += lifes;
        // Healing never goes above maxLifes.
        currentLifes = Mathf.Clamp(currentLifes, 0, maxLifes);
        refreshHealthBar();
    }
}
