/*
 * Plays the announcer intro and routes the play button. It loads the IntroMessage scene until that
 * pref is set, then the AdScene when more than 300 seconds have passed since the last ad and
 * no-ads is not owned, and otherwise CareerMenu.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenuUI : MonoBehaviour
{

    // Start is called before the first frame update
    void Start()
    {
        AnnouncerVoiceManager.instance.playIntro();
    }

    public void loadScene(string text)
    {
        SceneManager.LoadScene(text);
    }

    public void btn_Play()
    {
        if(PlayerPrefs.GetInt(PlayerPrefsManager.IntroMessage) ==0)
        {
            SceneManager.LoadScene("IntroMessage");
            
        }else
        {
            if(GameManager.instance.lastAdWatched + 300 < Time.time && PlayerPrefs.GetInt(PlayerPrefsManager.InApp.noAds) !=1)
            {
                SceneManager.LoadScene("AdScene");
            }else
            {
                loadScene("CareerMenu");
            }
        }
    }
}
