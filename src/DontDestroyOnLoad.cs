/*
 * Keeps its GameObject across scene loads until the "ReloadGame" event, which unsubscribes it and
 * destroys it immediately.
 */
using UnityEngine;

public class DontDestroyOnLoad : MonoBehaviour
{
    /// <summary>
    /// Kept so that RemoveListner gets the same delegate that was added.
    /// </summary>
    UnityEngine.Events.UnityAction uaSelfDestroy;
    void Awake()
    {
        DontDestroyOnLoad(this);

        uaSelfDestroy = () => selfDestroy();
        EventsManager.AddListner("ReloadGame", uaSelfDestroy);
    }

    void selfDestroy()
    {
        EventsManager.RemoveListner("ReloadGame", uaSelfDestroy);
        DestroyImmediate(gameObject);
    }
}
