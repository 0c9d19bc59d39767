/*
 * Runs the tutorial as a coroutine that shows windows one after another. It checks every half
 * second whether the player has closed the current window or used a consumable. Spawners are
 * stopped while the windows are shown and started again at the end. A one-time listener shows the
 * doors window when the DoorsEnabled event fires.
 */
using UnityEngine;
using System.Collections;

public class Tutorial : MonoBehaviour {

    public GameObject windowMove;
    public GameObject windowShoot;
    public GameObject windowConsumables;
    public GameObject windowPause;
    public GameObject windowObjectives;
    public GameObject windowDoors;

	// Use this for initialization
	void Start () {

		// Grants one air strike when the player has none, so there is a consumable to practise
		// with, and announces the new item through the ConsumableCollected event.
		if (PlayerPrefs.GetInt (PlayerPrefsManager.Consumables.airStrike) == 0) {
			PlayerPrefs.SetInt(PlayerPrefsManager.Consumables.airStrike, 1);
            EventsManager.TriggerEvent("ConsumableCollected");
		}

        EventsManager.AddListner("DoorsEnabled", displayWindowDoors);

        windowMove.SetActive(true);
        windowShoot.SetActive(true);

        StartCoroutine(customUpdate());
	}
	
	IEnumerator customUpdate () {
        // Waiting three frames lets spawners add themselves to the manager's list in their own
        // Start, so stopAllSpawners reaches them.
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        SpawnersManager.instance.stopAllSpawners();

        while (true) {
            if (!windowMove.activeInHierarchy && !windowShoot.activeInHierarchy) {
                windowConsumables.SetActive(true);
                break;
            }
            yield return new WaitForSeconds(0.5f);
        }
        
        while (true) {            
            // Moves on once the stored consumable-tutorial counter is above zero; anything that
            // raises that counter advances this step.
            if (PlayerPrefs.GetInt( PlayerPrefsManager.Tutorial.Consumable ) > 0) {
                windowConsumables.SetActive(false);
                windowPause.SetActive(true);
                break;
            }
            yield return new WaitForSeconds(0.5f);
        }        
        while (true) {
            if (!windowPause.activeInHierarchy) {
                windowObjectives.SetActive(true);
                break;
            }
            yield return new WaitForSeconds(0.5f);
        }

        while (true) {
            if (!windowObjectives.activeInHierarchy) {
                break;
            }
            yield return new WaitForSeconds(0.5f);
        }

        // Spawning resumes only after the objectives window has been closed.
        SpawnersManager.instance.startAllSpawners();
	}

    void displayWindowDoors(){
        windowDoors.SetActive(true);
        // The listener removes itself, so the doors window is shown at most once per subscription.
        EventsManager.RemoveListner("DoorsEnabled", displayWindowDoors);
    }
}
