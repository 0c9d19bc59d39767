/*
 * Keeps a singleton on-screen log that puts each message on top of the previous ones. Messages are
 * ignored unless GameManager.instance.customConsoleEnabled is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class CustomConsole : MonoBehaviour
{
    public static CustomConsole instance;
    [SerializeField] private Text txt;
    private void Awake() {
        instance = this;
    }

    public void Log(string value)
    {
        if(!GameManager.instance.customConsoleEnabled)
        {
            return;
        }
        txt.text=  txt.text.Insert(0, value + "\n");
    }

}
