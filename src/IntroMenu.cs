/*
 * Marks the intro as seen, then opens the ad scene if ads are on and none has shown in 300
 * seconds, else the career menu.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class IntroMenu : MonoBehaviour
{
    public void btn_Go()
    {
        PlayerPrefs.SetInt(PlayerPrefsManager.IntroMessage, 1);
        if (GameManager.instance.lastAdWatched + 300 < Time.time && PlayerPrefs.GetInt(PlayerPrefsManager.InApp.noAds) != 1) //5 min
            SceneManager.LoadScene("AdScene");
        else SceneManager.LoadScene("CareerMenu");
    }
}
