/*
 * Projectile that stretches along its local y axis until it reaches maxStretch and flies forward
 * along its up direction. On any collision it damages a monster if it hit one, then returns itself
 * to the pool.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{

    public float speed;
    public float stretchSpeed;
    public float maxStretch;
    public float damage;
    
    private Rigidbody2D rb;

    void Awake()
    {
        rb = GetComponent<Rigidbody2D>();
        transform.SetParent(ContainersManager.TempObjects);
    }

    void Update()
    {
        if(transform.localScale.y < maxStretch)
        {
            Vector3 actualScale = transform.localScale;
            actualScale.y += stretchSpeed*Time.deltaTime;
            transform.localScale = actualScale;
        }
    }

    void FixedUpdate()
    {
        // Velocity is reset every physics step, so the bullet keeps a fixed speed along its
        // current facing.
        rb.velocity = transform.up*speed;
    }

    void OnCollisionEnter2D(Collision2D other)
    {
        Monster monster = other.gameObject.GetComponentInParent<Monster>();
        if(monster)
        {
            monster.TakeDamage(damage,true);
            BloodManager.instance.spawnBloodBurst(other.contacts[0].point);
        }
        // Despawns on every collision, whether or not a monster was hit.
        PoolsManager.instance.DeSpawn(gameObject);
    }

}
