/*
 * Drag-to-throw control for grenades. Dragging moves a target marker to the pointer. Releasing
 * spends one stored grenade and spawns the grenade prefab at that world point, where it explodes.
 * The count label reads PlayerPrefs and updates on start, after a throw and on each
 * ConsumableCollected event.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class Grenade_Consumable : MonoBehaviour,IBeginDragHandler , IDragHandler , IEndDragHandler
{

    [SerializeField] private Text txtQte;
    [SerializeField] private GameObject targetSprite;
    [SerializeField] private GameObject PREFAB_FX;

    void Start()
    {
        EventsManager.AddListner("ConsumableCollected",refresh);
        refresh();
    }

    private void refresh()
    {
        txtQte.text = PlayerPrefs.GetInt(PlayerPrefsManager.Consumables.grenade).ToString();
    }

    //DraggableItemInterfaces
    public void OnBeginDrag(PointerEventData eventData)
    {
        // The marker is shown only if the level is unpaused, the player object has a
        // PlayerController and the grenade stock is above zero.
        if(LevelManager.instance.paused) return;
        if(!PlayerManager.instance.myPlayer.GetComponent<PlayerController>()) return;
        if(PlayerPrefs.GetInt(PlayerPrefsManager.Consumables.grenade)<=0) return;
        targetSprite.SetActive(true);
    }
    public void OnDrag(PointerEventData eventData)
    {
        Vector2 position = Vector2.zero;
        // Follows the most recent touch, or the mouse when no touch is active.
        if(Input.touches.Length>0)
            position = Camera.main.ScreenToWorldPoint(Input.touches[Input.touches.Length-1].position);
            else
            position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        targetSprite.transform.position = position;

    }
    public void OnEndDrag(PointerEventData eventData)
    {
        if(LevelManager.instance.paused) return;
        // Hiding happens before the stock and player checks, so a release that ends without a
        // throw still removes the marker.
        targetSprite.SetActive(false);
        if(PlayerPrefs.GetInt(PlayerPrefsManager.Consumables.grenade)<=0) return;
        if(!PlayerManager.instance.myPlayer.GetComponent<PlayerController>()) return;
        // The stock is spent and the label updated before the grenade is placed.
        PlayerPrefsManager.RemoveInt(PlayerPrefsManager.Consumables.grenade,1);
        refresh();
        Vector2 position = Vector2.zero;
        if(Input.touches.Length>0)
            position = Camera.main.ScreenToWorldPoint(Input.touches[Input.touches.Length-1].position);
            else
            position = Camera.main.ScreenToWorldPoint(Input.mousePosition);

        launch(position);
        PlayerVoiceManager.instance.playConsumableAction();
    }

    //Action
    private void launch(Vector2 pos)
    {
        Debug.Log("Launching Granade at position: "+pos);
        Instantiate(PREFAB_FX,pos,Quaternion.identity);
    }
}
