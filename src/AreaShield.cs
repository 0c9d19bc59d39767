/*
 * Shield that lasts a set time and blinks its sprite near the end. While it lasts, it kills any
 * monster entering its trigger by dealing infinite damage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AreaShield : Shield
{
	
	public float duration = 6;
	public float blinkDuration = 2;
	public float blinksPerSecond = 3;
	
	protected override void Start()
	{
		base.Start();
		StartCoroutine(live());
	}
	
	IEnumerator live()
	{
		// Stays solid for duration minus blinkDuration (6 − 2 = 4 s by default), then toggles
		// visibility for the remaining blinkDuration before destroying itself.
		yield return new WaitForSeconds(duration - blinkDuration);
		SpriteRenderer rend = GetComponent<SpriteRenderer>();
		float startTime = Time.time;
		while(startTime+blinkDuration > Time.time)
		{
			rend.enabled = !rend.enabled;
			// Each toggle waits half a blink period: 3 blinks per second gives 1/3/2 ≈ 0.167 s per
			// visible or hidden state.
			yield return new WaitForSeconds(1f/blinksPerSecond/2);
		}
		Destroy(gameObject);
	}
	
	//Life
	void OnTriggerEnter2D(Collider2D other)
    {
        Monster monster = other.gameObject.GetComponentInParent<Monster>();
        if(monster)
        {
            monster.TakeDamage(Mathf.Infinity,false);
            BloodManager.instance.spawnBloodBurst(other.transform.position);
        }
    }
}
