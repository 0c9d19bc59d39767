using UnityEngine;

/// <summary>
/// Handles player MAIN movement, sets inputs for the player rotation.
/// </summary>
public class PlayerController : MonoBehaviour
{
    [SerializeField]
    Transform HOLDER_2HGun;

    [HideInInspector]
    public Gun CurrentGun;

    [HideInInspector]
    public Shield CurrentShield;

    Rigidbody2D rb;

    TouchController joystickController;

    // Public Members
    public float speed = 1f;

	bool canShowJoySticks = true;
	
	void Awake()
	{
		// Init vars
		this.transform.SetParent( ContainersManager.Player );
		// Movement uses AddForce, so this body must exist before Update runs; PlayerLife and
		// others read myPlayer from the manager.
		this.rb = GetComponent<Rigidbody2D>();
        // PlayerManager must have run Awake first, since instance is assigned there.
        PlayerManager.instance.myPlayer = this.gameObject;
        Camera.main.GetComponent<CameraPan>().target = this.transform;
    }

    void Start(){        
        // Equip weapon selected by the player
        Gun selectedGun = GunsList.instance.getGunByID( PlayerPrefs.GetInt( PlayerPrefsManager.Guns.equipedGun ) );
        // EquipGun writes the same ID back to PlayerPrefs, so loading and equipping keep the saved
        // choice in step.
        EquipGun( selectedGun );
        
        // Set joystick
        joystickController = LevelManager.instance.joystickController;
        
        // Events
		EventsManager.AddListner("LoadingPanelOpened", showJoysticks);
    }

    /// <summary>
    /// Checks for Joystick [0] and [1] statuses for character direction and weapon rotation inputs.
    /// </summary>
    void Update()
    {
        // Do not update while the game is paused
        if (LevelManager.instance.paused)
            return;

        // Both stay zero when the move stick is not pressed, so no force is applied that frame.
        float newVertical = 0f;
        float newHorizontal = 0f;
        
        // Check Joystick1 input, if pressed, shoot
        Vector3 direction1 = Vector3.zero;        
        TouchStick joystick1 = joystickController.GetStick(1);
        // Aim only rotates while stick 1 is held; releasing it keeps the last facing instead of
        // snapping to zero.
        if (joystick1.Pressed())
        {
            direction1 = joystick1.GetVec();       
            // LookRotation with forward as the view axis turns the sprite's up vector toward the
            // stick direction in 2D.
            transform.rotation = Quaternion.LookRotation(Vector3.forward, direction1);
        }
        
        // Check Joystick0 input, if pressed, move
        TouchStick joystick0 = joystickController.GetStick(0);
        if (joystick0.Pressed())
        {
            Vector2 direction0 = joystick0.GetVec();
            newVertical = direction0.y;
            newHorizontal = direction0.x;
            // Force is scaled by deltaTime, so speed must be tuned large; with speed 1 and full
            // stick, force is only about 0.016 per frame at 60 fps.
            rb.AddForce(new Vector2(newHorizontal * speed * Time.deltaTime, newVertical * speed * Time.deltaTime));
        }       
    }

    /// <summary>
    /// Choose the gun the player will have for the next level.
    /// </summary>
    public void EquipGun(Gun value){
        PlayerPrefs.SetInt(PlayerPrefsManager.Guns.equipedGun, value.gunID);
        Debug.Log("Setting equipedGun to " + value.gunName);

        // If has a gun, destroy old gun
        if (CurrentGun) 
            Destroy(CurrentGun.gameObject);             

        // Instanticate new gun
        CurrentGun = Instantiate(value);
        // The new gun keeps its world transform when parented, so its prefab position decides
        // where it sits relative to the holder.
        CurrentGun.transform.SetParent(HOLDER_2HGun);
        
        // The HUD icon uses the gun's shop sprite, so every gun needs gunShop set.
        LevelManager.instance.UI_Hud.currentWeapon.overrideSprite = CurrentGun.gunShop;
    }

    /// <summary>
    /// Choose the shield the player will have for the next level.
    /// </summary>
    public void EquipShield(Shield value)
    {
        // If has a shield, destroy old shield
        if (CurrentShield)
            Destroy(CurrentShield.gameObject);

        // Instanticate new shield
        CurrentShield = Instantiate(value);
    }

    /// <summary>
    /// Handles player death.
    /// </summary>
    public void die()
    {
        Debug.Log("***************** DIE *****************");
        // Disabling first hides the sticks and stops Update before the player is replaced.
        this.disable();

        // Player should be destroyed to prevent multiple triggers of the player death by multiple monsters.
        // In place of the player, a dead dude will spawn.
        PlayerManager.instance.myPlayer = GameObject.Instantiate(PlayerManager.instance.PREFAB_DeadDude, this.transform.position, this.transform.rotation);

        // Camera follows dead guy
        Camera.main.GetComponent<CameraPan>().target = PlayerManager.instance.myPlayer.transform;

        // Game Over Voice
        AnnouncerVoiceManager.instance.playGameOver();

        // Let Level manager know that player is dead.
        LevelManager.instance.Died();
        
        // Destroy player
        Destroy(this.gameObject);
    }

    /// <summary>
    /// Disable player
    /// </summary>
    public void disable()
    {
        Debug.Log("Disabling player");

        // Disable Hold and shield
        if (CurrentGun)
            this.CurrentGun.gameObject.SetActive(false);
        if (CurrentShield)
            this.CurrentShield.gameObject.SetActive(false);

        // Hide joysticks to prevent player from moving a dead guy
		canShowJoySticks = false;
		// The flag is cleared before hiding so a later LoadingPanelOpened event cannot bring the
		// sticks back for a dead player.
		hideJoysticks();

        // Disable this script
        this.enabled = false;
    }

	void showJoysticks(){

		// Runs on the LoadingPanelOpened event; after disable() it stays a no-op for this player.
		if(!canShowJoySticks)
			return;

        // Set joystickControler stick
        Debug.Log("Showing joysticks");
        joystickController.GetStick(0).Enable();
		joystickController.GetStick(0).Show();
		joystickController.GetStick(1).Enable();
		joystickController.GetStick(1).Show();
	}

	void hideJoysticks(){

        // Set joystickControler stick
        Debug.Log("Hiding joysticks");
        // Both sticks are disabled and hidden together, so neither movement nor aim input reaches
        // a disabled player.
        joystickController.GetStick(0).Disable(true);
		joystickController.GetStick(0).Hide();
		joystickController.GetStick(1).Disable(true);
		joystickController.GetStick(1).Hide();
	}
}
