/*
 * Button action for health packs. When the level is running, the player has a PlayerController,
 * lives are below the maximum and at least one pack is stored, it spends one pack, heals by 500
 * and plays its sound. The count label refreshes on start, after each use and on
 * ConsumableCollected.
 */
using UnityEngine;
using UnityEngine.UI;

public class Health_Consumable : MonoBehaviour
{

    [SerializeField] private Text txtQte;

    void Start()
    {
        EventsManager.AddListner("ConsumableCollected",refresh);
        refresh();
    }

    private void refresh()
    {
        txtQte.text = PlayerPrefs.GetInt(PlayerPrefsManager.Consumables.healthPack).ToString();
    }
    
    public void Consume()
    {
        if(LevelManager.instance.paused) return;
        if(!PlayerManager.instance.myPlayer.GetComponent<PlayerController>()) return;

        PlayerLife life = PlayerManager.instance.myPlayer.GetComponent<PlayerLife>();
        if(life.currentLifes==life.maxLifes) return;
        
        if(PlayerPrefs.GetInt(PlayerPrefsManager.Consumables.healthPack)<1) return;

        PlayerPrefsManager.RemoveInt(PlayerPrefsManager.Consumables.healthPack,1);
        refresh();
        life.Heal(500);
        GetComponent<AudioSource>().Play();
    }
}
