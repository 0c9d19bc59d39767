/*
 * Scatters dropQte drops once at start inside the box spanned by boundA and boundB. Each drop
 * passes the configured chances and a lifetime drawn from minDuration to maxDuration to
 * DropsManager.
 */
using UnityEngine;

public class GiftSpawner : MonoBehaviour
{
    [SerializeField]
    private Transform boundA;
    [SerializeField]
    private Transform boundB;
    public float minDuration;
    public float maxDuration;

    public int dropQte = 10;

    [Header("Drop")]
    [Range(0, 100)]
    public float resourceDropChance = 1;
    [Range(0, 500)]
    public float resourceRollMultiplier = 1;
    [Range(0, 100)]
    public float gunDropChance = 1;
    [Range(0, 100)]
    public float consumableDropChance = 1;
    [Range(0, 100)]
    public float shieldDropChance = 1;

    void Start()
    {
        for (int i = dropQte; i > 0; i--)
        {
            Drop();
        }
    }

    void Drop()
    {
        // The argument order is position, roll multiplier, then resource, consumable, shield and
        // gun chances, then duration; Monster.Die passes the same chance fields in the same order.
        DropsManager.instance.Drop(getRandomPosition(), resourceRollMultiplier, resourceDropChance, consumableDropChance, shieldDropChance, gunDropChance, UnityEngine.Random.Range(minDuration, maxDuration));
    }

    Vector2 getRandomPosition()
    {
        // x and y are drawn independently, giving a point in the axis-aligned box with boundA and
        // boundB at opposite corners; z is dropped.
        float x = Random.Range(boundA.position.x, boundB.position.x);
        float y = Random.Range(boundA.position.y, boundB.position.y);
        return new Vector2(x, y);
    }
}
