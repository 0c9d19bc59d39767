/*
 * Dropped item that shows the gun's item sprite and, when collected, equips that gun on the
 * current player.
 */
using UnityEngine;
using UnityEngine.UI;

public class DroppedGun : DroppedItem
{

	public Gun gun;

	public override void Start()
    {
		base.Start();
		GetComponent<SpriteRenderer>().sprite = gun.gunItem;
	}

	public override void collectItem()
    {
		PlayerManager.instance.myPlayer.GetComponent<PlayerController>().EquipGun(gun);
        base.collectItem();
    }

}
