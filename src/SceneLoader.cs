using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneLoader : MonoBehaviour
{
    public FadeManager fadeToWhite;

    public string sceneToLoad;
    
    /// <summary>
    /// Does nothing at present. The fade and the scene name are set but not used.
    /// </summary>
    public void Load()
    {
    }
}
