/*
 * Dropped item that adds its cash value to the level total.
 */
using UnityEngine;

public class Cash : DroppedItem
{

	public int cashValue;

    public override void collectItem()
    {
        LevelManager.instance.cashDropped += cashValue;
        base.collectItem();
    }
}
