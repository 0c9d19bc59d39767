/*
 * Monster health that writes the remaining fraction to the animator's Health parameter and limits
 * blood and the hit sound to once every 0.1 seconds. On death it calls Monster.Die; being set not
 * alive also lowers SpawnersManager's alive count and reports the death.
 */
using UnityEngine;

[RequireComponent(typeof(Monster))]
public class MonsterHealth : Health
{
	private Monster monster;

    private float lastHitEffect;

    [SerializeField]
    private AudioClip hitEffect;

	void Awake()
	{
		monster = GetComponent<Monster> ();
	}

	public override void TakeDamage(float amt)
	{
		base.TakeDamage (amt);
		// For example, 30 of 120 health sets Health to 0.25.
		monster.anim.SetFloat ("Health", currentHealth / maxHealth);

        if (lastHitEffect + 0.1f < Time.time)
        {
            lastHitEffect = Time.time;

            BloodManager.instance.spawnBloodSplat(transform.position, transform.forward);

            GetComponent<AudioSource>().PlayOneShot(hitEffect);
        }
	}

	public override void Die()
	{
		base.Die ();
		monster.Die ();
	}

	public override void setAlive(bool value)
	{
		base.setAlive (value);

		//if is not alive. Monster died by the pit
		if (!value) 
		{
			SpawnersManager.instance.monstersAlive--;
			SpawnersManager.instance.MonsterDied ();
		}
	}
}
