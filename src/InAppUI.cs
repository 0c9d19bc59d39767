/*
 * Manages the rewards panel. The rewarded-ad button is enabled only when the
 * MyFuse.AndroidRewarded zone has an ad, the no-ads button is disabled once bought, and two page
 * buttons each grant 5000 coins on their first click. refresh() runs whenever the panel is enabled
 * and on the AdAvailable event, reading PlayerPrefs flags to mark claimed rewards.
 */
using UnityEngine;
using UnityEngine.UI;

public class InAppUI : MonoBehaviour
{
    public Button rewardButton;
    public Button btn_NoAds;
    public Text txt_LikeBrutal;
    public Text txt_LikeSolverio;
    public Sprite IMGrewardButton;
    public Sprite IMGnoRewardButton;


    void Start()
    {
        EventsManager.AddListner("AdAvailable", refresh);
    }

    private void refresh()
    {
        // The sprite swap follows the interactable state, so the button's image shows whether an
        // ad is ready.
        bool isReady = FuseSDK.ZoneHasRewarded(MyFuse.AndroidRewarded);
        rewardButton.interactable = isReady;
        if(isReady)
        {
            rewardButton.image.overrideSprite = IMGrewardButton;
        }else
        {
            rewardButton.image.overrideSprite = IMGnoRewardButton;
        }

        btn_NoAds.interactable = PlayerPrefs.GetInt(PlayerPrefsManager.InApp.noAds)!=1;

        if (PlayerPrefs.GetInt(PlayerPrefsManager.InApp.LikeBrutal) == 1)
        {
            txt_LikeBrutal.text = "CLAIMED";
        }
        if (PlayerPrefs.GetInt(PlayerPrefsManager.InApp.LikeSpacewave) == 1)
        {
            txt_LikeSolverio.text = "CLAIMED";
        }
    }

    void OnEnable()
    {
        refresh();
    }

    public void btn_Reward()
    {
        FuseSDK.ShowAdForZoneID(MyFuse.AndroidRewarded, null);
    }

    public void btn_LikeBrutalClick()
    {
        // Opens the page in the installed app when its package is found, otherwise in the browser.
        if(checkPackageAppIsPresent("com.facebook.katana"))
            Application.OpenURL("fb://page/100000000000001");
        else
            Application.OpenURL("https://www.facebook.com/100000000000001");






        // The page opens on every click, but the flag limits the 5000-coin reward to the first
        // click.
        if (PlayerPrefs.GetInt(PlayerPrefsManager.InApp.LikeBrutal) == 1)
        {
            return;
        }
        PlayerPrefs.SetInt(PlayerPrefsManager.InApp.LikeBrutal, 1);
        PlayerPrefsManager.AddInt(PlayerPrefsManager.Coins, 5000);
    }

    public void btn_LikeSolverioClick()
    {
        if (checkPackageAppIsPresent("com.facebook.katana"))
            Application.OpenURL("fb://page/100000000000002");
        else
            Application.OpenURL("https://www.facebook.com/100000000000002");



        // Same rule as the other page button: the coins are granted only while the LikeSpacewave
        // flag is not yet 1.
        if (PlayerPrefs.GetInt(PlayerPrefsManager.InApp.LikeSpacewave)==1)
        {
            return;
        }
        PlayerPrefs.SetInt(PlayerPrefsManager.InApp.LikeSpacewave, 1);
        PlayerPrefsManager.AddInt(PlayerPrefsManager.Coins, 5000);
    }

    
    /// <summary>
    /// Walks the installed package list from the Android PackageManager through the current Java
    /// activity and compares each packageName exactly. It therefore needs an Android player to run.
    /// </summary>
    private bool checkPackageAppIsPresent(string package)
    {
       AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
       AndroidJavaObject ca = up.GetStatic<AndroidJavaObject>("currentActivity");
       AndroidJavaObject packageManager = ca.Call<AndroidJavaObject>("getPackageManager");
       AndroidJavaObject appList = packageManager.Call<AndroidJavaObject>("getInstalledPackages", 0);
       int pacakesCount = appList.Call<int>("size");
       for(int i=0;i<pacakesCount;i++)
       {
           AndroidJavaObject appInfo = appList.Call<AndroidJavaObject>("get", i);
           string packageNew = appInfo.Get<string>("packageName");
           if(packageNew.CompareTo(package) ==0)
           {
               return true;
           }
       }
       return false;
   }
}
