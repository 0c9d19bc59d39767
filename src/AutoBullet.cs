/*
 * Bullet that acts on any contact and then explodes. A Monster on or above an Enemy-tagged object
 * takes damage without being stunned, and a Player tag costs the registered player one life. Every
 * contact spawns Explosion and destroys the bullet.
 */
using UnityEngine;

public class AutoBullet : TestBullet 
{
    protected override void OnCollisionStay2D(Collision2D coll)
    {
		if(coll.gameObject.tag == "Enemy")
		{
			Monster auxMonster = coll.gameObject.GetComponentInParent<Monster>();

			if(auxMonster)
			{
                auxMonster.TakeDamage(damage, false);
            }
        }
		else if(coll.gameObject.tag == "Player")
		{
			// Damage goes to the player held by PlayerManager, not to a component on the object
			// that was hit.
			PlayerLife playerLife = PlayerManager.instance.myPlayer.GetComponent<PlayerLife> ();

			if(playerLife)
			{
				playerLife.takeDamage (1);
			}
		}

        Instantiate(Explosion, transform.position, Quaternion.identity);
        Destroy(this.gameObject);
    }
}
