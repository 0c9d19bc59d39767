/*
 * Updates the in-game score text and toggles pause, freezing time and the joystick while paused.
 */
using UnityEngine;
using UnityEngine.UI;

public class HudUI : MonoBehaviour
{
    [SerializeField] private Text txt_ScoreValue;
    public Image healthBarFilled;
    public Image currentWeapon;
    private float lastTimeScale;

    [SerializeField] private GameObject pauseScreen;

    public void setTxtScoreValue(int value)
    {
        // Pads with zeros to four digits, so 42 shows as 0042; longer values are not cut.
        txt_ScoreValue.text = value.ToString()
                                            .PadLeft(4,'0');
    }

    public void Pause()
    {
        LevelManager.instance.paused = !LevelManager.instance.paused;
        if(LevelManager.instance.paused)
        {
            // The previous time scale is saved so that unpausing restores it rather than forcing
            // 1.
            lastTimeScale = Time.timeScale;
            Time.timeScale =0;
            LevelManager.instance.joystickController.enabled = false;
            pauseScreen.SetActive(true);
        }else
        {
            Time.timeScale = lastTimeScale;
            LevelManager.instance.joystickController.enabled = true;
        }

    }
}
