/*
 * Holds game state across scenes as a single instance. It starts the Facebook SDK and Google Play
 * Games sign-in, seeds first-run player prefs and picks the next scene from the saved last
 * completed level. A later duplicate is destroyed and fires "ReloadGame", which objects kept by
 * DontDestroyOnLoad use to remove themselves. The chosen level name goes into targetLevel, and
 * then the shared "BaseLevel" scene loads.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class GameManager : MonoBehaviour
{
    public static GameManager instance;
    /*GameManager contient tous les objets utilisé entre les mini jeux
     */
    public bool customConsoleEnabled;
    [HideInInspector] public string targetLevel;
    [SerializeField] string[] tutoScenes;
    [SerializeField] string[] levelScenes;
    [SerializeField] string bonusScene;
    [HideInInspector] public bool currentLevelIsATest; //disable end results
    public int bonusLevelFrequence = 10; //each n levels, including tuto
    internal bool introPub;

    /// <summary>
    /// Times are in seconds of game time, and the large negative defaults let any cooldown check
    /// pass on first launch.
    /// </summary>
    public float lastRewardedAdWatched = -10000;
    public float lastAdWatched = -10000;

    private void Awake()
    {
        if (instance)
        {
            instance.reloadGame(gameObject);
        }
        else
        {
            instance = this;
        }

        if (!Facebook.Unity.FB.IsInitialized)
        {
            // Initialize the Facebook SDK
            Facebook.Unity.FB.Init(InitCallback, OnHideUnity);
        }
        else
        {
            // Already initialized, signal an app activation App Event
            Facebook.Unity.FB.ActivateApp();
        }
    }
    private void InitCallback()
    {
        if (Facebook.Unity.FB.IsInitialized)
        {
            // Signal an app activation App Event
            Facebook.Unity.FB.ActivateApp();
        }
        else
        {
            Debug.Log("Failed to Initialize the Facebook SDK");
        }
    }

    /// <summary>
    /// Freezes game time while the SDK hides the game and restores normal speed when the game is
    /// shown again.
    /// </summary>
    private void OnHideUnity(bool isGameShown)
    {
        if (!isGameShown)
        {
            // Pause the game - we will need to hide
            Time.timeScale = 0;
        }
        else
        {
            // Resume the game - we're getting focus again
            Time.timeScale = 1;
        }
    }

    void Start()
    {
        DontDestroyOnLoad(this);

        GooglePlayGames.BasicApi.PlayGamesClientConfiguration config = new GooglePlayGames.BasicApi.PlayGamesClientConfiguration.
            Builder().WithPermissionRationale("GET_ACCOUNTS").Build();
        GooglePlayGames.PlayGamesPlatform.InitializeInstance(config);
        GooglePlayGames.PlayGamesPlatform.Activate();
        // Sign-in runs half a second after the platform is activated.
        Invoke("logIn", .5f);

        // IntroMessage stays 0 until the intro's Go button sets it, so the default coins are
        // rewritten on every start until then.
        if (PlayerPrefs.GetInt(PlayerPrefsManager.IntroMessage) == 0) setDefaultPlayerPrefs();
    }

    public void logIn()
    {
        CustomConsole.instance.Log("Authenticating...");
        Social.localUser.Authenticate((bool success) =>
        {
            if (success)
            {
                CustomConsole.instance.Log("Authentication successful");
                Debug.Log("Authentication successful");
                string userInfo = "Username: " + Social.localUser.userName +
                    "\nUser ID: " + Social.localUser.id +
                    "\nIsUnderage: " + Social.localUser.underage;
                Debug.Log(userInfo);
            }
            else
            {
                CustomConsole.instance.Log("Authentication failed");
                Debug.Log("Authentication failed");
            }
        });
    }

    public void setDefaultPlayerPrefs()
    {
        PlayerPrefs.SetInt(PlayerPrefsManager.Coins, 5000);
    }

    public void reloadGame(GameObject sender)
    {
        DestroyImmediate(sender);
        EventsManager.TriggerEvent("ReloadGame");
    }




    /// <summary>
    /// LevelManager will call this function to chose what to load
    /// </summary>
    /// 
    public void loadNextLevel()
    {
        targetLevel = getNextLevelName();

        Debug.Log("Loading level: " + targetLevel);

        SceneManager.LoadScene("BaseLevel");
    }

    public string getNextLevelName()
    {
        int lastCompletedLevel = PlayerPrefs.GetInt(PlayerPrefsManager.LastCompletedLevel);
        return getLevelAfter(lastCompletedLevel);
    }

    /// <summary>
    /// Return the next level from the last completed one
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    /// 
    string getLevelAfter(int value)
    {
        bool bonusLevelCompleted = PlayerPrefs.GetInt(PlayerPrefsManager.BonusLevelCompleted) > 0;
        // The bonus check runs before the tutorial check and is skipped at 0 or once a bonus level
        // is recorded as done. With bonusLevelFrequence 10, a last completed value of 20 returns
        // the bonus scene, as does 4.
        if (!bonusLevelCompleted && value != 0)
            if (value % bonusLevelFrequence == 0 || value == 4) return bonusScene;



        if (value < tutoScenes.Length) return tutoScenes[value];

        // After the tutorials, the regular levels repeat in a cycle; 3 tutorials and 5 levels turn
        // value 10 into (10 − 3) % 5 = 2.
        int levelValue = (value - tutoScenes.Length) % levelScenes.Length;
        levelValue = Mathf.Clamp(levelValue, 0, levelScenes.Length - 1);
        return levelScenes[levelValue];
    }

    public int getCurrentRealLevel()
    {
        int lastCompletedLevel = PlayerPrefs.GetInt(PlayerPrefsManager.LastCompletedLevel);
        // Counts the levels completed past the tutorials, and stays 0 while the player is still
        // inside them.
        if (lastCompletedLevel < tutoScenes.Length)
            return 0;
        else
            return lastCompletedLevel - tutoScenes.Length;
    }
}
