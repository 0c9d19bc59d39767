/*
 * Spawns a set number of monster prefabs at randomly chosen bound transforms and registers itself
 * with SpawnersManager. When its count runs out, it marks itself completed, asks the manager to
 * re-check all spawners and turns itself off. Subclasses call Spawn on their own schedule.
 */
using UnityEngine;

/// <summary>
/// Instantiate a monster at a random place within the bounds provided.
/// </summary>
public class Spawner : MonoBehaviour 
{
	public GameObject PREFAB_Monster;
	public int amount;

	[SerializeField]
	Transform[] bounds;

	[HideInInspector]
	public bool completed;

	float lifeMultiplier;
    /// <summary>
    /// Number of monsters a subclass asks for on each spawn tick.
    /// </summary>
    protected int TickSpawnQte = 1;
	
	public virtual void Start () 
	{
        // Monster health grows 2.5% per level. For example, level 8 gives 1 + 8 × 0.025 = 1.2, so
        // a 10 HP monster gets 12.
        lifeMultiplier = 1 + GameManager.instance.getCurrentRealLevel() * 0.025f;
		SpawnersManager.instance.allSpawners.Add(this);

        if(bounds.Length == 0)
        {
            Debug.LogError("Spawner has no bounds. Disabling.");
            this.enabled = false;
        }
	}
	
    protected virtual void Update()
    {
        // This also completes a spawner configured with an amount of zero or less, without
        // spawning anything.
        if (amount <= 0)
		{
			completed = true;
            SpawnersManager.instance.VerifySpawners();
            this.enabled = false;
		}
    }

    protected Vector3 getRandomBoundPosition()
    {
        // Choose a random bound, and instantiate the monster within it.
        int index = Random.Range(0, bounds.Length);
		return bounds[index].position;
    }

    protected virtual void Spawn(int qte)
    {
        // Caps the request at what remains: with amount 2, Spawn(5) creates only 2.
        qte = Mathf.Min(qte, amount);

        for (int i = qte; i > 0; i--)
        {
            GameObject newMonster = Instantiate(PREFAB_Monster, getRandomBoundPosition(), Quaternion.identity);
            newMonster.transform.SetParent(ContainersManager.Monsters);
            newMonster.GetComponent<MonsterHealth>().maxHealth *= lifeMultiplier;
            this.amount--;
            // Each spawned monster is counted as alive, and the manager uses this count to decide
            // when the level is complete.
            SpawnersManager.instance.monstersAlive++;
        }
        
        if (amount <= 0)
        {
            completed = true;
            SpawnersManager.instance.VerifySpawners();
            this.enabled = false;
        }
    }

	public void addMonsters(int value){
		this.amount += value;
		// A spawner that finished and turned itself off spawns again.
		if (this.completed)
			this.enabled = true;
		this.completed = false;
		// Clearing the manager's flag stops a monster death from completing the level while the
		// new monsters are still pending.
		SpawnersManager.instance.allSpawnersDone = false;
	}
}
