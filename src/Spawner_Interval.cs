using UnityEngine;

/// <summary>
/// Parent class that sets an interval for the spawn method to be called.
/// To be Overriden with other Spawners.
/// </summary>
public class Spawner_Interval : Spawner
{
	[SerializeField, Space]
	float interval = 0.7f;

    [SerializeField, Space]
    float startAt = 2.0f;

    float lastSpawn = float.NegativeInfinity;


	public override void Start () {
        // Makes the first spawn happen startAt seconds after Start, e.g. 2 s, not after startAt +
        // interval.
        lastSpawn = Time.time + startAt - interval;
        base.Start();
	}
	
	protected override void Update () {        
        base.Update();

        // At most one spawn per frame, so intervals shorter than a frame spawn once a frame.
        if (Time.time > lastSpawn + this.interval)
            Spawn(TickSpawnQte);                
	}

    protected override void Spawn(int qte)
    {
        // Recorded before spawning so the next tick is timed from this one.
        lastSpawn = Time.time;

        base.Spawn(qte);
    }
}
