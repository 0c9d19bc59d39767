/*
 * Spike area that kills the first monster to touch it. It disables the monster's movement and
 * collider and its own collider, marks the monster not alive and triggers the Spike animation.
 */
using UnityEngine;

[RequireComponent(typeof(Collider2D))]
public class PitArea : MonoBehaviour
{

    void OnCollisionEnter2D(Collision2D other)
    {
        Monster auxMonster = other.gameObject.GetComponentInParent<Monster>();
				
        if (auxMonster) 
		{            
            auxMonster.enabled = false;
            auxMonster.GetComponent<Collider2D>().enabled = false;
            GetComponent<Collider2D>().enabled = false;

            auxMonster.GetComponent<Health>().setAlive(false);
            auxMonster.anim.SetFloat("RandomSeed", Random.value);
            auxMonster.anim.SetTrigger("Spike");
		}
    }

}
