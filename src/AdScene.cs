/*
 * Preloads an ad for the MyFuse.AndroidNormal zone on start, shows it after three seconds, and
 * loads the CareerMenu scene after seven.
 */
using UnityEngine;

public class AdScene : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        FuseSDK.PreloadAdForZoneID(MyFuse.AndroidNormal);
        Invoke("startAd",3);
        Invoke("exit", 7);
    }

    void startAd()
    {
        FuseSDK.ShowAdForZoneID(MyFuse.AndroidNormal, null);
    }

    void exit()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene("CareerMenu");
    }
}
