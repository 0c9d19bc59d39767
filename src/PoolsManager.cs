using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class Pool {
    /// <summary>
    /// Prefab that is to be pooled.
    /// </summary>
    public GameObject pooledPrefab;

    /// <summary>
    /// How many prefabs will be instanced on Start. The more prefabs, the longer this will take.
    /// </summary>
    public int initialPoolSize;

    /// <summary>
    /// Parent structure to keep all the spawned instances under one root gameObject.
    /// </summary>
    [HideInInspector]
    public Transform parent;

    /// <summary>
    /// All the prefab instances that are pool and ready to use.
    /// </summary>
    [HideInInspector]
    public List<GameObject> objects;

    /// <summary>
    /// Pool will expand if needed.
    /// </summary>
    public bool poolExpandable = true;
}

/// <summary>
/// PoolsManager is a pooling system for Unity.
/// Instances of pooled prefabs are recycled instead of being instantiated again.
/// </summary>
public class PoolsManager : MonoBehaviour
{
    public static PoolsManager instance;

    /// <summary>
    /// Is PoolsManager ready or not? Do not trying to Spawn if not.
    /// </summary>
    private bool isReady = false;

    [SerializeField]
    List<Pool> poolsList;

    public Dictionary<string, Pool> pools;   


    void Awake()
    {
        // Init vars
        instance = this;
        // Created in Awake so it exists before any other Start may call Spawn.
        pools = new Dictionary<string, Pool>();
    }

    void Start()
    {        
        // Initaillize Pools
        createPools();        

        // Discard the List of prefabs
        poolsList.Clear();
        // The list is released after Start; pools are reached only through the dictionary by
        // prefab name.
        poolsList.Capacity = 0;
        poolsList = null;

        isReady = true;
    }

    void createPools()
    {
        // Two pools whose prefabs share a name make Dictionary.Add throw.
        foreach (Pool p in poolsList)
        {
            // Add pools to dictionary
            pools.Add(p.pooledPrefab.name, p);

            // Create empty structure object
            GameObject po = new GameObject();
            po.name = p.pooledPrefab.name;
            po.transform.SetParent(transform);
            // Pool instances are parented here, so an empty parent object keeps one root per
            // prefab.
            p.parent = po.transform;

            // Populate the pool
            for (int i = p.initialPoolSize; i > 0; i--)
            {
                GameObject newObject = poolInstantiate(p);
                // objects must already be a non-null list, as provided by Inspector serialization.
                p.objects.Add(newObject);
            }
        }
    }

    /// <summary>
    /// Instantiate a prefab (used when populating the pool.)
    /// </summary>
    GameObject poolInstantiate(Pool pool)
    {
        GameObject newObject = GameObject.Instantiate(pool.pooledPrefab);
        newObject.transform.SetParent(pool.parent);
        // Inactive means available: FindInactiveObj treats any inactive object as free.
        newObject.SetActive(false);

        return newObject;
    }

    /// <summary>
    /// Find an inactive object in the pool.
    /// </summary>
    GameObject FindInactiveObj(Pool pool)
    {
        // Iterate over the pool to find an available (inactive) object
        for (int i = 0; i < pool.objects.Count; i++)
        {
            // Pool can destroy objects to free up space, check for this
            if (!pool.objects[i])
                pool.objects[i] = poolInstantiate(pool);

            // Available object found
            if (!pool.objects[i].activeSelf)
                return pool.objects[i];
        }

        // No availables object found, so expand the pool
        return ExpandPool(pool);
    }

    /// <summary>
    /// Create a new prefab instance when needed, so the pool can be expanded.
    /// </summary>
    GameObject ExpandPool(Pool pool)
    {   
        // Check to see if the pool is expandable
        if (!pool.poolExpandable){
            Debug.LogWarning("Tryed to expand pool for Prefab" + pool.pooledPrefab.name + ", but it is not expandable.");
            // Callers of Spawn get null when a fixed-size pool is full.
            return null;
        }		

        GameObject newObject = poolInstantiate(pool);

        // Growth is permanent; the pool never shrinks.
        pool.objects.Add(newObject);
        Debug.LogWarning("Expanding pool to " + pool.objects.Count + " for Prefab" + pool.pooledPrefab.name + ", maybe it's initial size is too small?");
        
        return newObject;
    }
        
    /// <summary>
    /// Instantiate or recycle a prefab from the pool.
    /// </summary>
    public GameObject Spawn(GameObject prefab, Vector3 pos, Quaternion rot)
    {
    	// PoolsManager is not ready yet.
    	if (!isReady){
    		Debug.LogWarning("Tryed to Spawn the prefab " + prefab.name + " from the PoolsManager. The PoolsManager is not ready.");
    		// Spawn before PoolsManager.Start returns null, so spawning in another Awake fails.
    		return null;
    	}
    	
        // Check to see if this is a prefab that hasn't been pool (this is completely ok)
        if (!pools.ContainsKey(prefab.name))
        {
            Debug.LogWarning ("Tryed to Spawn the prefab " + prefab.name + " from the PoolsManager but it is not pooled.");
            // Unpooled prefabs are instantiated normally; DeSpawn would only deactivate them.
            return GameObject.Instantiate(prefab, pos, rot);
        }

        //Get the pool for this prefab
        Pool foundPool = pools[prefab.name];

        // Find an object that is inactive so we can reuse it instead of create a new one
        GameObject foundObject = FindInactiveObj(foundPool);
        if (foundObject == null)
            return null;
        // Re-parenting undoes any reparenting done while the object was in use.
        foundObject.transform.SetParent(foundPool.parent);
        foundObject.transform.position = pos;
        foundObject.transform.rotation = rot;
        // Activated after placement so OnEnable handlers see the new position.
        foundObject.SetActive(true);

        return foundObject;
    }

    /// <summary>
    /// Despawn an instance of a prefab and return it to the pool.
    /// </summary>
    public void DeSpawn(GameObject obj)
    {
        // Deactivate the instance and return it to the pool for reuse later on
        obj.SetActive(false);
    }
}
