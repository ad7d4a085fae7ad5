/*
 * Loads the scene named by sceneToLoad when Load is called.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneLoad : MonoBehaviour
{
    public string sceneToLoad;
    

    public void Load() {
        SceneManager.LoadScene(sceneToLoad);
    }
}
