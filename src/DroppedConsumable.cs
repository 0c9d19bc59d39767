/*
 * Dropped item that, when collected, adds one to the stored count of its consumable kind. It then
 * raises ConsumableCollected so the consumable counters refresh.
 */
using UnityEngine;

public class DroppedConsumable : DroppedItem
{

	[SerializeField] private consumableType type;
	public string consumableName;
	public string desc;
	public int price;

	private enum consumableType
	{
		HealthPack=0,
		AirStrike=1,
		Grenade=2,
		Blast=3
	}

	/// <summary>
	/// Maps the serialized kind to its PlayerPrefs key; any unlisted value gives null.
	/// </summary>
	public string getPlayerPrefsName()
	{
		switch (type)
		{
			case consumableType.AirStrike:
				return PlayerPrefsManager.Consumables.airStrike;
			case consumableType.Grenade:
				return PlayerPrefsManager.Consumables.grenade;
			case consumableType.HealthPack:
				return PlayerPrefsManager.Consumables.healthPack;
			case consumableType.Blast:
				return PlayerPrefsManager.Consumables.blast;
			default:
				return null;
		}
	}

	public override void collectItem()
    {
		PlayerPrefsManager.AddInt(getPlayerPrefsName(), 1);
		EventsManager.TriggerEvent("ConsumableCollected");
        base.collectItem();
    }

}
