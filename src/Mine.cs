/*
 * Land mine that explodes when an object on the Player layer enters its trigger. It spawns the
 * explosion prefab, copies its monster and player damage into that prefab's Grenade component and
 * removes itself.
 */
using UnityEngine;

public class Mine : MonoBehaviour
{
    [SerializeField]
    GameObject PREFAB_Explosion;

    public float damageToMonster = 200;
    public int damageToPlayer = 1;

    void OnTriggerEnter2D(Collider2D other){
        if(other.gameObject.layer == LayerMask.NameToLayer("Player")){
            explode();
        }
    }

    void explode()
    {
        GameObject clone = Instantiate(PREFAB_Explosion.gameObject, transform.position, Quaternion.identity);
        clone.GetComponent<Grenade>().damageToMonster = damageToMonster;
        clone.GetComponent<Grenade>().damageToPlayer = damageToPlayer;
        Destroy(this.gameObject);
    }
}
