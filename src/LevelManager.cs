/*
 * Coordinates one level session through a static instance. On start it closes the loading panel,
 * loads GameManager's target level additively two seconds later and plays a random song. Both
 * death and exit close the loading panel and wait for LoadingPanelClosed before showing results.
 * displayResults raises DisplayingResults, which the turrets use to stop firing, then reopens the
 * panel; on LoadingPanelOpened it hands cash, gifts and remaining lives to the results screen. It
 * also keeps the HUD score and throttles the player's voice lines on kills.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelManager : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, and a later Awake replaces it; other scripts reach the level manager only
	/// through this field.
	/// </summary>
	public static LevelManager instance;

	public TouchController joystickController;

    [HideInInspector]
    public bool paused;

    [SerializeField]
    private GameObject deadImage;

    [SerializeField]
    private ResultsUI CANVAS_Results;

	private int score;
    public HudUI UI_Hud;

    /// <summary>
    /// The voice throttle plays a line after playSoundEvery kills, and no sooner than
    /// playSoundMinDelay seconds after the previous line.
    /// </summary>
    private int playSoundEvery = 10;
    private float playSoundMinDelay = 8;

    private int nextKillSoundId;

    private int lastPlayedSoundMonsterCount;
    private float lastPlayedTime;

    [HideInInspector]
    public int cashDropped;
    [HideInInspector]
    public int giftsDropped;

    [SerializeField]
    private List<AudioClip> gameSongs;

	void Awake()
	{
		instance = this;
        // Starting at the threshold lets the first kill qualify, but only once game time has
        // passed 8 seconds, because lastPlayedTime starts at 0.
        lastPlayedSoundMonsterCount = playSoundEvery;
    }

	void Start()
    {
        LoadingManager.instance.close();
        // Invoke finds loadTargetLevel by its name string, so renaming the method breaks this
        // call.
        Invoke("loadTargetLevel", 2);

        PlayRandomGameSong();
	}

    void PlayRandomGameSong()
    {
        var songId = Random.Range(0, gameSongs.Count);
        GetComponent<AudioSource>().clip = gameSongs[songId];
        GetComponent<AudioSource>().Play();
    }

    void loadTargetLevel()
    {
        Debug.Log("Loading additive level: " + GameManager.instance.targetLevel);
        // Additive mode keeps the manager's scene loaded alongside the level scene.
        SceneManager.LoadSceneAsync(GameManager.instance.targetLevel, LoadSceneMode.Additive);
    }

    public void loadNextLevel()
    {
        SceneManager.UnloadScene(GameManager.instance.targetLevel);

        // The containers are emptied before the next level name is fetched and loaded, so
        // temporary objects, monsters and the player under them don't carry over.
        ContainersManager.TempObjects.DestroyChildren();
        ContainersManager.Monsters.DestroyChildren();
        ContainersManager.Player.DestroyChildren();

        GameManager.instance.targetLevel = GameManager.instance.getNextLevelName();

        loadTargetLevel();
    }

    [HideInInspector]
    public FinishTrigger.NextSpawn nextSpawn;

    public void LevelComplete()
    {
        Debug.Log("Level complete");
        // The progress counter only advances for regular levels that are neither tests nor bonus
        // levels; the score reported right after is that stored counter.
        if (!GameManager.instance.currentLevelIsATest && !SpecificLevelManager.instance.isBonusLevel)
        {
            PlayerPrefsManager.AddInt(PlayerPrefsManager.LastCompletedLevel, 1);
        }
        Social.ReportScore(PlayerPrefs.GetInt(PlayerPrefsManager.LastCompletedLevel), "YOUR_LEADERBOARD_ID", success => { });

        PlayerPrefs.SetInt(PlayerPrefsManager.BonusLevelCompleted,0);
        PlayerManager.instance.myPlayer.GetComponent<Animator>().SetTrigger("Win");
        FinishDoorsManager.instance.enableDoors();

        PlayerPrefs.SetInt(PlayerPrefsManager.GamePlayedSinceLastBought, 1);

        //win voice
        AnnouncerVoiceManager.instance.playWin();
    }

    public void ExitLevel()
    {
        PlayerManager.instance.myPlayer.GetComponent<PlayerController>().disable();
        showLevelCompleteMenu();
    }

    void showLevelCompleteMenu()
    {
        LoadingManager.instance.close();
        // displayResults removes its own listener when it runs, so each subscription shows results
        // once.
        EventsManager.AddListner("LoadingPanelClosed", displayResults);
    }

    public void Died()
    {
        SpawnersManager.instance.stopAllMonstersMotion();
        SpawnersManager.instance.stopAllSpawners();

        showDeadMenu();
    }

    public void MonsterKilled()
    {
        // Kills only count toward voice lines while the player still has lives.
        if (PlayerManager.instance.myPlayer.GetComponent<PlayerLife>().currentLifes > 0)
        {
            lastPlayedSoundMonsterCount++;
            // For example, after a line at time 20, a tenth kill at 25 fails the time check; the
            // counter keeps rising, so the next kill after time 28 plays the line.
            if (lastPlayedSoundMonsterCount >= playSoundEvery && lastPlayedTime+playSoundMinDelay < Time.time)
            {
                lastPlayedSoundMonsterCount = 0;
                lastPlayedTime = Time.time;
                PlayerVoiceManager.instance.playAction();
            }
        }
    }

    void showDeadMenu()
    {
        deadImage.SetActive(true);
        // The death image stays up for 3 seconds; CloseLoadingPanel is also invoked by name.
        Invoke("CloseLoadingPanel", 3);
    }

    void CloseLoadingPanel()
    {
        LoadingManager.instance.close();
        EventsManager.AddListner("LoadingPanelClosed", displayResults);
    }

    void displayResults()
    {
        // Unsubscribing first keeps a later LoadingPanelClosed from showing results again.
        EventsManager.RemoveListner("LoadingPanelClosed", displayResults);
        EventsManager.TriggerEvent("DisplayingResults");

        CANVAS_Results.Display(true);
        CANVAS_Results.DisplayDefaults();
        // processResults waits for the panel to reopen and, like displayResults, removes its own
        // listener.
        EventsManager.AddListner("LoadingPanelOpened", processResults);
        deadImage.SetActive(false);
        LoadingManager.instance.open();
    }

    /// <summary>
    /// Processes the results.
    /// </summary>
    private void processResults()
    {
        // Remaining lives act as the multiplier; with no player or no PlayerLife it stays 0.
        var lifesMultiplier = 0;
        var player = PlayerManager.instance.myPlayer;
        if (player)
        {
            var playerLife = player.GetComponent<PlayerLife>();
            if (playerLife)
            {
                lifesMultiplier = playerLife.currentLifes;
            }
        }
        CANVAS_Results.processResults(cashDropped, giftsDropped, lifesMultiplier, 1);
        EventsManager.RemoveListner("LoadingPanelOpened", processResults);
    }

    public void addScore(int value)
    {
        // The score has no lower limit, and each change is pushed to the HUD at once.
        score += value;
        UI_Hud.setTxtScoreValue(score);
    }

    public void removeScore(int value)
    {
        score -= value;
        UI_Hud.setTxtScoreValue(score);
    }

    public int getScore()
    {
        return score;
    }

}
