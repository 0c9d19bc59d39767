/*
 * Dropped item that increments the level's gift counter when collected.
 */
using UnityEngine;
using UnityEngine.UI;

public class Gift : DroppedItem
{

    public override void collectItem()
    {
		LevelManager.instance.giftsDropped++;
		base.collectItem();
    }

}
