using UnityEngine;

public class FinishDoorsManager : MonoBehaviour
{
    /*
     * Finish doors manager is used to randomly pick one of 4 doors and set it up as the level exit
     * the 4 doors are disabled at first
     *     => enableDoors() is executed
     *     1 finish door = randomly chosen
     *     1 block door = finish door opposite
     */

    public static FinishDoorsManager instance;
    /// <summary>
    /// Both arrays are read by the same index, so they must have equal length and matching order.
    /// </summary>
    public GameObject[] finishDoors, obstacleDoors;
    public bool forceOpen;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        // Spawn runs for every door, even inactive ones, so the player is placed by the door
        // facing the previous exit.
        if (forceOpen) enableDoors();
        foreach (GameObject d in finishDoors)
        {
            d.GetComponent<FinishTrigger>().Spawn();
        }
    }

    public void enableDoors()
    {
        foreach (GameObject d in finishDoors)
        {
            d.SetActive(true);
        }

        foreach (GameObject o in obstacleDoors)
        {
            o.SetActive(false);
        }

        //PICK ONE FINISH DOOR
        int i = Random.Range(0, finishDoors.Length);
        finishDoors[i].SetActive(false);
        obstacleDoors[i].SetActive(true);
        GetComponent<AudioSource>().Play();
        EventsManager.TriggerEvent("DoorsEnabled");
    }
}
