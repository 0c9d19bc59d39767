using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps track of all Spawner instances and their statuses, receiving notification from the instances themselves.
/// </summary>
public class SpawnersManager : MonoBehaviour 
{
    public static SpawnersManager instance;

	[HideInInspector]
	public List<Spawner> allSpawners;

	[HideInInspector]
	public bool allSpawnersDone;

	public int monstersAlive;

	void Awake()
	{
		instance = this;
	}

	void Start(){
		// Waits for all spawners to register in their own Start.
		Invoke("calculateTotalScore", 5f);
	}

	//--------------------------------------------------------------------------

	/// <summary>
	/// All spawners disable themselves once they are done spawning all their monsters.
	/// </summary>
	public void VerifySpawners()
	{
		foreach (Spawner spawner in allSpawners) 
		{
			// Destroyed spawners are skipped and do not block completion.
			if (spawner && (!spawner.completed))
				return;
		}
		
		this.allSpawnersDone = true;

        Debug.Log("All Spawners completed");
	}

	public void MonsterDied(){
		// Check if level is done (called by Monster class on Monster death)
		if (this.allSpawnersDone && this.monstersAlive == 0) 
		{
			LevelManager.instance.LevelComplete();
		}
	}

	// Handlers called by other classes.
	public void startAllSpawners(){
		foreach(Spawner s in allSpawners){
			if (s)
				s.enabled = true;
		}		
	}

	public void stopAllSpawners(){
		foreach(Spawner s in allSpawners){
			if (s)
				s.enabled = false;
		}
	}

	public void startAllMonstersMotion(){
		Monster[] monsters = ContainersManager.Monsters.GetComponentsInChildren<Monster>();
		foreach (Monster m in monsters) {
			m.startMotion();
		}
	}

	public void stopAllMonstersMotion(){
		Monster[] monsters = ContainersManager.Monsters.GetComponentsInChildren<Monster>();
		foreach (Monster m in monsters) {
			m.stopMotion();
			m.stopAnim();
		}
	}

	// Use for debugging/balancing.
	void calculateTotalScore(){
		int totalScore = 0;
			foreach (Spawner spawner in this.allSpawners)
			{
				// Every spawner's prefab needs a Monster component, or this throws.
				totalScore += spawner.amount * spawner.PREFAB_Monster.GetComponent<Monster>().score;
			}
		Debug.Log("TOTAL SCORE: " + totalScore);
	}
}
