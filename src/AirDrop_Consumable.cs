/*
 * Lets the player drag an air-strike consumable from a UI slot onto the world. While dragging, a
 * target marker follows the pointer. Releasing spends one stored air strike and spawns the effect
 * prefab where the pointer was. The count is stored in PlayerPrefs and shown in the text field,
 * which refreshes at start, after each use and on the "ConsumableCollected" event.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class AirDrop_Consumable : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    [SerializeField] Text txtQte;
    [SerializeField] GameObject targetSprite;
    [SerializeField] GameObject PREFAB_FX;

    // Use this for initialization
    void Start()
    {
        EventsManager.AddListner("ConsumableCollected", refresh);
        refresh();
    }

    void refresh()
    {
        txtQte.text = PlayerPrefs.GetInt(PlayerPrefsManager.Consumables.airStrike).ToString();
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (LevelManager.instance.paused == true) return;
        if (!PlayerManager.instance.myPlayer.GetComponent<PlayerController>()) return;
        // The marker only appears while the game is running, the player carries a PlayerController
        // and at least one air strike is stored.
        if (PlayerPrefs.GetInt(PlayerPrefsManager.Consumables.airStrike) <= 0) return;

        targetSprite.SetActive(true);
    }
    public void OnDrag(PointerEventData eventData)
    {
        Vector2 pos = Vector2.zero;
        if (Input.touches.Length > 0)
        {
            // The newest touch wins when any finger is down, otherwise the mouse is used;
            // assigning to a Vector2 drops the world point's z.
            pos = Camera.main.ScreenToWorldPoint(Input.touches[Input.touches.Length - 1].position);
        }
        else
        {
            pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        }
        targetSprite.transform.position = pos;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (LevelManager.instance.paused == true) return;

        // The marker is hidden before the stock and player checks, so a drop that ends early still
        // clears it.
        targetSprite.SetActive(false);

        if (PlayerPrefs.GetInt(PlayerPrefsManager.Consumables.airStrike) <= 0) return;
        if (!PlayerManager.instance.myPlayer.GetComponent<PlayerController>()) return;

        PlayerPrefs.SetInt(PlayerPrefsManager.Tutorial.Consumable, 1);
        PlayerPrefsManager.RemoveInt(PlayerPrefsManager.Consumables.airStrike, 1);
        refresh();

        Vector2 pos = Vector2.zero;
        if (Input.touches.Length > 0)
        {
            pos = Camera.main.ScreenToWorldPoint(Input.touches[Input.touches.Length - 1].position);
        }
        else
        {
            pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        }
        launch(pos);
        PlayerVoiceManager.instance.playConsumableAction();
    }

    void launch(Vector2 pos)
    {
        Debug.Log("Launching AirDrop at position: " + pos);
        Instantiate(PREFAB_FX, pos, Quaternion.identity);
    }
}
