/*
 * Drives the career menu. It shows coins and total score with space-grouped digits, a boost button
 * and countdown tied to the last rewarded ad, and places the guns scrollbar according to the last
 * unlocked gun. refresh() runs at start and again on the GunBought, ConsumableBought and
 * InAppBought events, restarting the countdown each time. The GO button starts the next level only
 * once enough guns are equipped, and other buttons load test levels or scenes or open leaderboards
 * after sign-in. A rating prompt appears at most once per five completed levels until the player
 * rates.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;

public class CareerMenuUI : MonoBehaviour
{
    public static CareerMenuUI instance;

    [SerializeField] private Text txtCoins;
    [SerializeField] private Text txtScore;
    [SerializeField] private ScrollbarDefaultValue gunsScrollbar;
    [SerializeField] private Popup myPopup;
    [SerializeField] private Button btn_boost;
    [SerializeField] private Text txtBoostTime;
    /// <summary>
    /// A new enumerator is made at each refresh, after the running one is stopped.
    /// </summary>
    IEnumerator boostTimeCoroutine;
    [SerializeField] private GameObject rateOurAppGO;

    private void Awake() {
        instance = this;    
    }

    // Start is called before the first frame update
    void Start()
    {
        // Created before refresh() runs, so that the StopCoroutine call there has an enumerator to
        // stop.
        boostTimeCoroutine = displayBoostTime();
        EventsManager.AddListner("GunBought", refresh);
        EventsManager.AddListner("ConsumableBought", refresh);
        EventsManager.AddListner("InAppBought", refresh);


        refresh();
        int gunsCount = GunsList.instance.getDroppableGunsQte();
        int level = PlayerPrefs.GetInt(PlayerPrefsManager.Guns.lastUnlockedGunID);
        float value = (float)level/(float)gunsCount;
        // The value falls as more guns unlock: with 10 droppable guns and gun 5 unlocked, value
        // 0.5 gives 0.5 - 0.05 = 0.45; with every gun unlocked it gives -0.1.
        gunsScrollbar.value = (1- value)-0.1f*value;

        PlayerVoiceManager.instance.playShopIntro();


        rateOurApp();
        cachRewardedAd();
    }
    void cachRewardedAd()
    {
        FuseSDK.PreloadAdForZoneID(MyFuse.AndroidRewarded);
    }



    

    private void refresh()
    {
        // Uses a cloned invariant format with a space as the group separator, so 1234567 shows as
        // "1 234 567".
        NumberFormatInfo nfi = (NumberFormatInfo)CultureInfo.InvariantCulture.NumberFormat.Clone();
        nfi.NumberGroupSeparator = " ";
        txtCoins.text = PlayerPrefs.GetInt(PlayerPrefsManager.Coins).ToString("#,0", nfi);
        txtScore.text = string.Format("Total Score: {0}", PlayerPrefs.GetInt(PlayerPrefsManager.TotalScore).ToString("#,0", nfi));


        // The boost becomes available once 1800 seconds (30 minutes) of Time.time have passed
        // since the last rewarded ad.
        bool boostPresent = GameManager.instance.lastRewardedAdWatched + 1800 < Time.time;
        btn_boost.interactable = boostPresent;
        // Stopping the old countdown before starting a new one keeps a single coroutine writing to
        // txtBoostTime.
        StopCoroutine(boostTimeCoroutine);
        boostTimeCoroutine = displayBoostTime();
        StartCoroutine(boostTimeCoroutine);
    }


    IEnumerator displayBoostTime()
    {

        // The remaining time is recomputed every second from the shared timestamp, so a rewarded
        // ad watched later is picked up. For example, 125.7 s left shows "02:05".
        float secondsLeft = GameManager.instance.lastRewardedAdWatched + 1800 - Time.time;
        while(secondsLeft >0)
        {
            txtBoostTime.text = string.Format("{0}:{1}" , ((int) (secondsLeft/60)).ToString("00"), ((int)secondsLeft%60).ToString("00"));
            yield return new WaitForSeconds(1f);
            secondsLeft = GameManager.instance.lastRewardedAdWatched + 1800 - Time.time;
        }
        txtBoostTime.text = string.Format("00:00");
    }


    public void btn_GO()
    {
        // The number of guns that must be equipped is the last unlocked gun id capped at 5: id 3
        // requires 3 guns, id 8 requires 5.
        int minLevel = Mathf.Min(PlayerPrefs.GetInt(PlayerPrefsManager.Guns.lastUnlockedGunID),5); // the player must at least have 5 guns equiped to start playing
        int equipedGunsCount = GunsList.getEquipedGunsIdList().Count;
        if(minLevel > equipedGunsCount)
        {
            Popup("WARNING",  "You must equip at least " + minLevel + " guns before you can start.\n\nCurrently equiped: " + equipedGunsCount);
        }else
        {
            GameManager.instance.currentLevelIsATest = false;
            GameManager.instance.loadNextLevel();
            PlayerVoiceManager.instance.playLoadingGameplay();
        }
    }

    /// <summary>
    /// Marks the run as a test and stores the requested level name on GameManager before switching
    /// to BaseLevel.
    /// </summary>
    public void loadTestLevel(string name)
    {
        GameManager.instance.currentLevelIsATest = true;
        GameManager.instance.targetLevel = name;
        UnityEngine.SceneManagement.SceneManager.LoadScene("BaseLevel");
        
    }

    public void loadScene(string text)
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene(text);
    }

    public void Popup(string title, string content)
    {
        
        myPopup.gameObject.SetActive(true);
        myPopup.title.text = title;
        myPopup.content.text = content + "\n";

        
    }

    public void showLeaderBoards()
    {
        // Shows the leaderboard at once when already signed in. Otherwise it authenticates first,
        // shows the leaderboard only on success, and logs the outcome to the on-screen console.
        if(PlayGamesPlatform.Instance.IsAuthenticated())
        {
            Social.ShowLeaderboardUI();
        }else
        {
            CustomConsole.instance.Log("Authenticating...");
            Social.localUser.Authenticate((bool success) =>
            {
                if(success)
                {
                    CustomConsole.instance.Log("Authentication successful");
                    Debug.Log("Authentication successful");
                    
                    string userInfo = "Username: " + Social.localUser.userName + 
                        "\nUser ID: " + Social.localUser.id + 
                        "\nIsUnderage: " + Social.localUser.underage;
                    Debug.Log(userInfo);
                    Social.ShowLeaderboardUI();
                }else
                {
                    CustomConsole.instance.Log("Authentication failed");
                    Debug.Log("Authentication failed");
                }
            });
        }
    }

    /// <summary>
    /// Does nothing once the player has rated or while no level is completed. Otherwise it prompts
    /// when at least five levels were completed since the last prompt, e.g. last prompt at level 5
    /// and current level 10.
    /// </summary>
    void rateOurApp()
    {
        bool userAlreadyDidARating = PlayerPrefs.GetInt(PlayerPrefsManager.Rating.DidRate) > 0;
        if(userAlreadyDidARating)
        {
            return;
        }else
        {
            int currentLastCompleteLevel = PlayerPrefs.GetInt(PlayerPrefsManager.LastCompletedLevel);
            if(currentLastCompleteLevel ==0 )
            {
                return;
            }

            int lastRatingPopopLevel = PlayerPrefs.GetInt(PlayerPrefsManager.Rating.LastRatingPopopLevel);
            if(currentLastCompleteLevel - lastRatingPopopLevel >= 5) // the user already complete at least 5 levels since last popup
            {
                // Saved before showing, so the prompt waits for five more levels whether or not
                // the player rates this time.
                PlayerPrefs.SetInt(PlayerPrefsManager.Rating.LastRatingPopopLevel,currentLastCompleteLevel);
                rateOurAppGO.SetActive(true);
            }
        }
    }

    public void btn_RateOurApp()
    {
        // Marking the player as rated on click stops all later prompts, even if the store page is
        // closed without a rating.
        PlayerPrefs.SetInt(PlayerPrefsManager.Rating.DidRate,1);
        Application.OpenURL("market://details?id=" + "com.DalviTec.CarnageTV");
        rateOurAppGO.SetActive(false);
    }
    
}
