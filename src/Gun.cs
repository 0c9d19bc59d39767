/*
 * Base weapon held by the player. Each frame it reads a touch stick: when the stick is pressed and
 * the cooldown has passed, it calls Fire1; otherwise it calls StopFire, and pausing also forces
 * StopFire. Fire1 resets the cooldown timer, triggers the player's Fire animation and shakes the
 * camera. Subclasses extend Fire1 and StopFire with projectiles and sound, and damage scales with
 * the gun's stored upgrade level.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(AudioSource))]
public class Gun : MonoBehaviour
{

    [Header("Gun")] [Space]
    public int gunID = 0;
    public string gunName = "Default name";
    public int gunPrice = 100;
    public int baseUpgradePrice = 10000;
    [TextArea]
    public string gunDesc = "This is some random description. Lorem ipsum dolor sit amet. Lorem ipsum dolor sit amet. Lorem ipsum dolor sit amet. Lorem ipsum dolor sit amet. Lorem ipsum.";
    public Sprite gunShop;
    public Sprite gunShopGrey;
    public Sprite gunItem;
    [SerializeField] protected AudioClip fireSound;

    [SerializeField] private float cooldown = 0.1f;
    [SerializeField] private float damage = 25;
    [SerializeField] private float shake=0.1f;

    private Animator anim;
    protected AudioSource myAs;
    private float lastFired = 0;

    private TouchController joystickController;

    void Awake()
    {
        myAs = GetComponent<AudioSource>();
    }

    public virtual void Start()
    {
        // Starting the timer at the cooldown value lets the first shot fire without waiting.
        lastFired = cooldown;
        // Resets local position and rotation so the gun lines up with its parent.
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.identity;
        anim = PlayerManager.instance.myPlayer.GetComponent<Animator>();
        // A looping source gets the fire clip in advance so it can be started and stopped while
        // firing.
        if(myAs.loop)
            myAs.clip = fireSound;
        LineRenderer[] lasers = GetComponentsInChildren<LineRenderer>();
        foreach (LineRenderer las in lasers)
            las.sortingLayerName = "Bullet";
        
        joystickController = LevelManager.instance.joystickController;
    }

    void Update()
    {
        bool fire = false;
        // Fire input comes from the stick at index 1 of the level's touch controller.
        TouchStick stick = joystickController.GetStick(1);
        fire = stick.Pressed();
        if(LevelManager.instance.paused)
        {
            StopFire();
            return;
        }

        lastFired+=Time.deltaTime;

        // With a cooldown of 0.1 s, a held stick fires at most about ten times per second; a
        // cooldown of zero or less allows a shot every frame.
        if(lastFired < cooldown && cooldown>0)
            StopFire();
        else{
            if(fire)
                Fire1();
            else 
                StopFire();
        }
    }

    #region FireFunctions
    public virtual void Fire1()
    {
        lastFired=0;
        anim.SetTrigger("Fire");
        Camera.main.GetComponent<CameraPan>().setShake(shake);
    }

    public virtual void StopFire()
    {

    }

    public float getDamage()
    {
        // The level is read from a key built from gunID plus a suffix. A missing or zero level
        // counts as 1, so level 3 with base damage 25 gives 75.
        int gunLevel = PlayerPrefs.GetInt(gunID+PlayerPrefsManager.Guns.levelExtension);
        if(gunLevel<1)
            gunLevel=1;
        return damage * gunLevel;
    }
    #endregion
}
