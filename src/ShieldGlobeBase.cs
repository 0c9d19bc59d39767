/*
 * Single-use shield globe. The first monster to enter its trigger takes damage with the usual
 * stun, a blood burst plays, and the virtual collisionFX runs. The globe then hides its collider
 * and sprite and starts RandomTimedDestroy's timer.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider2D))]
[RequireComponent(typeof(AudioSource))]
[RequireComponent(typeof(RandomTimedDestroy))]
[RequireComponent(typeof(SpriteRenderer))]
public class ShieldGlobeBase : MonoBehaviour
{
    public float damage = 200;

    private void OnTriggerEnter2D(Collider2D other)
    {
        Monster enemy = other.gameObject.GetComponentInParent<Monster>();
        if (enemy)
        {
            enemy.TakeDamage(damage);

            BloodManager.instance.spawnBloodBurst(other.transform.position);

            collisionFX();

            // Destroying the object now would also cut off the sound collisionFX just started, so
            // the globe is hidden and its removal is left to the timer.
            GetComponent<Collider2D>().enabled = false;
            GetComponent<SpriteRenderer>().enabled = false;
            GetComponent<RandomTimedDestroy>().startTimer();
        }
    }

    public virtual void collisionFX()
    {
        GetComponent<AudioSource>().Play();
    }

}
