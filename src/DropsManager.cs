/*
 * Rolls what, if anything, drops at a position, then spawns it with a lifetime under the
 * temporary-objects container. Drop maps one roll from 0 to 100 onto consecutive ranges sized by
 * the four chances. A rarity roll picks resources from the shared resource list, and guns come
 * from the guns list. Consumables and shields are picked at random from this component's own
 * prefab arrays.
 */
using UnityEngine;

public class DropsManager : MonoBehaviour
{
    public static DropsManager instance;

    [SerializeField] GameObject PREFAB_droppedGun;
    [SerializeField] GameObject[] consumableList;
    [SerializeField] GameObject[] shieldsList;

    void Awake()
    {
        instance = this;
    }
    /// <summary>
    /// Drop something random from the list
    /// </summary>
    /// <param name="pos"></param>
    /// <param name="duration"></param>
    /// <param name="resourceDropChance"></param>
    public void Drop(Vector2 pos, float rarityScore, float resourceDropChance, float consumableDropChance, float shieldDropChance, float gunDropChance, float duration = 10)
    {
        //resourceDropChance + consumableDropChance + shieldDropChance + gunDropChance must be < 100

        if (resourceDropChance + consumableDropChance + shieldDropChance + gunDropChance > 100)
        {
            Debug.LogWarning("DropChances > 100. Something will never drop.");
        }

        // Ranges stack in the order resource, consumable, shield, gun. With chances 40, 10, 5 and
        // 5: below 40 gives a resource, below 50 a consumable, below 55 a shield, below 60 a gun,
        // and the other 40% drops nothing.
        float r = Random.value * 100;
        if (r < resourceDropChance)
        {
            dropResource(pos, rarityScore, duration);
        }
        else if (r < resourceDropChance + consumableDropChance)
        {
            dropConsumable(pos, duration);
        }
        else if (r < resourceDropChance + consumableDropChance + shieldDropChance)
        {
            dropShield(pos, duration);
        }
        else if (r < resourceDropChance + consumableDropChance + shieldDropChance + gunDropChance)
        {
            dropGun(pos, duration);
        }
    }

    void dropResource(Vector2 pos, float rarityScore, float duration)
    {
        // k lies between 0 and rarityScore, and the scan starts at the last entry, taking the
        // first one whose dropRollNeeded is below k. Example: rarityScore 100 and a roll of .5
        // give k 50, picking the highest-index resource needing less than 50; if none qualifies,
        // nothing drops.
        float k = Random.value * rarityScore;
        DroppedItem itemToDrop = null;
        for (int i = ResourcesList.instance.allResources.Count - 1; i >= 0; i--)
        {
            if (ResourcesList.instance.allResources[i].dropRollNeeded < k)
            {
                itemToDrop = ResourcesList.instance.allResources[i];
                break;
            }
        }
        if (!itemToDrop)
        {
            Debug.LogError("itemToDrop is null.");
            return;
        }
        GameObject dropedItem = Instantiate(itemToDrop.gameObject, pos, Quaternion.identity);

        // The spawned prefab needs a DroppedItem component to receive the lifetime.
        dropedItem.GetComponent<DroppedItem>().duration = duration;

        dropedItem.transform.SetParent(ContainersManager.TempObjects);
    }

    void dropConsumable(Vector2 pos, float duration)
    {
        Debug.Log("Dropping a Consumable");

        GameObject item = consumableList[Random.Range(0, consumableList.Length)];
        GameObject dropedItem = Instantiate(item, pos, Quaternion.identity);

        dropedItem.GetComponent<DroppedItem>().duration = duration;

        dropedItem.transform.SetParent(ContainersManager.TempObjects);
    }

    void dropGun(Vector2 pos, float duration)
    {
        Debug.Log("Dropping a Gun");

        // When the guns list returns no gun, the drop is skipped with a warning instead of
        // spawning an empty pickup.
        Gun gunToDrop = GunsList.instance.getRandomGunDrop();

        if (!gunToDrop)
        {
            Debug.LogWarning("gunToDrop is null. Skip drop");
            return;
        }

        DroppedGun dropedItem = Instantiate(PREFAB_droppedGun, pos, Quaternion.identity).GetComponent<DroppedGun>();
        dropedItem.gun = gunToDrop;
        dropedItem.duration = duration;
        dropedItem.transform.SetParent(ContainersManager.TempObjects);
    }

    void dropShield(Vector2 pos, float duration)
    {
        Debug.Log("Dropping a Shield");

        GameObject item = shieldsList[Random.Range(0, shieldsList.Length)];
        GameObject dropedItem = Instantiate(item, pos, Quaternion.identity);

        dropedItem.GetComponent<DroppedItem>().duration = duration;

        dropedItem.transform.SetParent(ContainersManager.TempObjects);
    }
}
