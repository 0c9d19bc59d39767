using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Helper class that helps us load scenes in Unity Editor events systems.
/// </summary>
public class SceneLoader : MonoBehaviour
{    
    public void LoadScene(string value){
        // The scene name must be included in the build settings.
        SceneManager.LoadScene(value);
    }
}
