/*
 * Holds per-level settings. On Start it opens the loading panel, resets the all-spawners-done flag
 * and plays an announcer line. For bonus levels it also adds one to the stored count of completed
 * bonus levels.
 */
using UnityEngine;

public class SpecificLevelManager : MonoBehaviour {
    public static SpecificLevelManager instance;

    public bool isBonusLevel;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        LoadingManager.instance.open();
        SpawnersManager.instance.allSpawnersDone = false;

        if (isBonusLevel) {
            PlayerPrefsManager.AddInt(PlayerPrefsManager.BonusLevelCompleted, 1);
            AnnouncerVoiceManager.instance.playBonusRound();
        } else {
            AnnouncerVoiceManager.instance.playAfterShop();
        }
    }
}
