/*
 * Enemy that walks toward the player, or toward the world origin if there is none, and turns to
 * face its path. currentDamageSpeedMultiplier scales its movement: a stunning hit drops it to
 * minDamageSpeedMultiplier, and it climbs back to 1 at 3 per second. On death the monster stops,
 * reports to LevelManager for score and voice lines, triggers its death animation and asks
 * DropsManager for loot.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class Monster : MonoBehaviour
{

	/// <summary>
	/// Captured once in Start; if no player existed then, the monster heads for the origin for as
	/// long as it lives.
	/// </summary>
	private Transform target;
	[HideInInspector]
	public bool isEating;
	[HideInInspector]
	public Health myHealth;
	[HideInInspector]
	public Animator anim;
    public int score = 10;

    private float currentDamageSpeedMultiplier = 1;
    [SerializeField]
    private float minDamageSpeedMultiplier = -1;

    public float movementSpeed = 1;
    public float animSpeed = 1;

    [Range(0, 100)]
    [Header("Drop")]
    public float resourceDropChance = 1;
    [Range(0, 500)]
    public float resourceRollMultiplier = 1;
    [Range(0, 100)]
    public float gunDropChance = 1;
    [Range(0, 100)]
    public float consumableDropChance = 1;
    [Range(0, 100)]
    public float shieldDropChance = 1;


    void Awake()
	{
		anim = GetComponent<Animator>();
		myHealth = GetComponent<Health> ();
	}

 	void Start()
 	{
		if (PlayerManager.instance.myPlayer) 
		{
			target = PlayerManager.instance.myPlayer.transform;
		}
		anim.speed = animSpeed;
 	}

 	void Update()
 	{
        currentDamageSpeedMultiplier += 3 * Time.deltaTime;
        // From the default minimum of -1, the multiplier reaches 0 after about 0.33 seconds and 1
        // after about 0.67 seconds; while it is negative, the monster moves away from its target.
        currentDamageSpeedMultiplier = Mathf.Clamp(currentDamageSpeedMultiplier, minDamageSpeedMultiplier, 1);

        // Animation resumes only once the stun has climbed past zero, undoing the freeze set in
        // TakeDamage.
        if (currentDamageSpeedMultiplier > 0)
        {
            anim.speed = animSpeed;
        }

        Vector3 direction;

		if (target) 
		{
			direction = target.position - transform.position;
		} 
		else 
		{
			direction = Vector3.zero - transform.position;
		}

		direction = direction.normalized;

        transform.position += direction * movementSpeed * Time.deltaTime * currentDamageSpeedMultiplier;

        // Using -direction as the up vector turns the sprite's down side toward the direction of
        // travel.
        transform.rotation = Quaternion.LookRotation(Vector3.forward, -direction);
 	}


    public void startMotion()
    {
        // A dead monster stays stopped even if motion is restarted.
        if (myHealth.IsAlive())
        {
            anim.speed = animSpeed;
            this.enabled = true;
        }
    }
    public void stopMotion()
    {
        this.enabled = false;
    }

    public void stopAnim()
    {
        // A monster that is eating keeps animating when others freeze.
        if (!isEating)
        {
            anim.speed = 0;
        }
    }

    public void TakeDamage(float damage, bool modifySpeed = true)
	{
		myHealth.TakeDamage (damage);

        if (myHealth.IsAlive())
        {
            // Callers pass false to deal damage without the stun, as the turrets and AutoBullet
            // do.
            if (modifySpeed)
            {
                anim.speed = 0;
                currentDamageSpeedMultiplier = minDamageSpeedMultiplier;
            }
        }
        else
        {
            // A killing blow undoes any earlier freeze, so the death animation runs at animSpeed.
            anim.speed = animSpeed;
        }
	}

    public void Die()
    {
        LevelManager.instance.MonsterKilled();
        LevelManager.instance.addScore(score);
        GetComponent<Collider2D>().enabled = false;
        stopMotion();
        anim.SetFloat("RandomSeed", Random.value);
        anim.SetTrigger("Die");

        DropsManager.instance.Drop(transform.position, resourceRollMultiplier, resourceDropChance, consumableDropChance, shieldDropChance, gunDropChance, 10);
    }

}
