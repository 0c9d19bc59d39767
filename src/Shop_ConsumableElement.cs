/*
 * Shows one consumable in the shop with its name, description, price, sprite and the count owned
 * from PlayerPrefs, and lets the player buy it with coins. A purchase adds one to the owned count,
 * takes the price from the coins and raises ConsumableBought, which every listening element
 * answers by re-reading its own labels.
 */
using UnityEngine;
using UnityEngine.UI;

public class Shop_ConsumableElement : MonoBehaviour
{
    [SerializeField] DroppedConsumable item;

    [SerializeField] Text name;
    [SerializeField] Text desc;

    [SerializeField] Text qteOwned;
    [SerializeField] Text price;
    [SerializeField] Image img;

    [SerializeField] AudioClip clipBuy;
    [SerializeField] AudioClip clipNoMoney;

    void Start()
    {
        EventsManager.AddListner("ConsumableBought", refresh);
        refresh();
    }

    void refresh()
    {
        name.text = item.consumableName;
        desc.text = item.desc;
        price.text = item.price.ToString();
        img.overrideSprite = item.GetComponent<SpriteRenderer>().sprite;
        qteOwned.text = PlayerPrefs.GetInt(item.getPlayerPrefsName()).ToString();
    }

    public void buy()
    {
        // A purchase is allowed when coins exactly equal the price; only fewer coins than the
        // price plays the refusal sound and stops.
        if (PlayerPrefs.GetInt(PlayerPrefsManager.Coins) < item.price)
        {
            GetComponent<AudioSource>().PlayOneShot(clipNoMoney);
            return;
        }
        GetComponent<AudioSource>().PlayOneShot(clipBuy);
        PlayerPrefsManager.AddInt(item.getPlayerPrefsName(), 1);
        PlayerPrefsManager.RemoveInt(PlayerPrefsManager.Coins, item.price);
        EventsManager.TriggerEvent("ConsumableBought");
    }
}
