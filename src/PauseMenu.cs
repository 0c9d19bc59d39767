/*
 * Pause-screen buttons. Options opens the OptionsUI panel, and resume unpauses through the HUD and
 * hides this menu. Results resumes first, then stops monsters and spawners before exiting the
 * level.
 */
using UnityEngine;

public class PauseMenu : MonoBehaviour
{
    public void btn_Options()
    {
        OptionsUI.instance.transform.GetChild(0).gameObject.SetActive(true);
    }

    public void btn_Results()
    {
        btn_Resume();
        SpawnersManager.instance.stopAllMonstersMotion();
        SpawnersManager.instance.stopAllSpawners();
        LevelManager.instance.ExitLevel();
    }

    public void btn_Resume()
    {   
        LevelManager.instance.UI_Hud.Pause();        
        gameObject.SetActive(false);
    }
}
