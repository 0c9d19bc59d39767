/*
 * Dropped item that, when collected, equips its shield on the current player.
 */
using UnityEngine;

public class DroppedShield : DroppedItem
{

	[SerializeField] private Shield shield;

    public override void collectItem()
    {
		PlayerController playerController = PlayerManager.instance.myPlayer.GetComponent<PlayerController>();
		playerController.EquipShield(shield);
        base.collectItem();
    }
}
