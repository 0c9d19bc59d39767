/*
 * Scene singleton holding the four resource pickups, which Start gathers into allResources sorted
 * by dropRollNeeded from lowest to highest.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class ResourcesList : MonoBehaviour
{

    public static ResourcesList instance;
    
    [HideInInspector]
    public List<DroppedItem> allResources;
    public DroppedItem Coins;
    public DroppedItem Cash;
    public DroppedItem CashBag;
    public DroppedItem Gift;

    private void Awake()
    {
        instance = this;
    }

    void Start()
    {
        allResources = new List<DroppedItem>();
        allResources.Add(Coins);
        allResources.Add(Cash);
        allResources.Add(CashBag);
        allResources.Add(Gift);
        // OrderBy is stable, so pickups with equal thresholds keep the order Coins, Cash, CashBag,
        // Gift.
        allResources = allResources.OrderBy(o => o.dropRollNeeded).ToList(); 
    }
}
