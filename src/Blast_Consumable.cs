/*
 * Drag-to-use control for the blast consumable. While dragging, it shows a target marker under the
 * finger or mouse. On release, it spends one stored blast and spawns the effect prefab at that
 * world position. The displayed count is read from PlayerPrefs and refreshed on start, after each
 * use and whenever a ConsumableCollected event fires.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class Blast_Consumable : MonoBehaviour,IBeginDragHandler , IDragHandler , IEndDragHandler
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
        txtQte.text = PlayerPrefs.GetInt(PlayerPrefsManager.Consumables.blast).ToString();
    }

    //DraggableItemInterfaces
    public void OnBeginDrag(PointerEventData eventData)
    {
        // The marker appears only when the level is running, the current player object has a
        // PlayerController and at least one blast is stored.
        if(LevelManager.instance.paused) return;
        if(!PlayerManager.instance.myPlayer.GetComponent<PlayerController>()) return;
        if(PlayerPrefs.GetInt(PlayerPrefsManager.Consumables.blast)<=0) return;
        targetSprite.SetActive(true);
    }
    public void OnDrag(PointerEventData eventData)
    {
        Vector2 position = Vector2.zero;
        // Uses the most recent touch, falling back to the mouse position when there are no
        // touches.
        if(Input.touches.Length>0)
            position = Camera.main.ScreenToWorldPoint(Input.touches[Input.touches.Length-1].position);
            else
            position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        targetSprite.transform.position = position;

    }
    public void OnEndDrag(PointerEventData eventData)
    {
        if(LevelManager.instance.paused) return;
        // The marker is hidden before the stock check, so a drag released with no blasts left
        // still clears it.
        targetSprite.SetActive(false);
        if(PlayerPrefs.GetInt(PlayerPrefsManager.Consumables.blast)<=0) return;
        if(!PlayerManager.instance.myPlayer.GetComponent<PlayerController>()) return;
        // The stored count drops before the effect spawns, and the label is refreshed at once.
        PlayerPrefsManager.RemoveInt(PlayerPrefsManager.Consumables.blast,1);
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
        Debug.Log("Launching Blast at position: "+pos);
        Instantiate(PREFAB_FX,pos,Quaternion.identity);
    }
}
