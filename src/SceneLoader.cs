using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SceneLoader : MonoBehaviour
{
    public FadeManager fadeToWhite;

    public string sceneToLoad;
    
    /// <summary>
    /// Fades fadeToWhite's image in, then loads the scene once the fade's second has passed.
    /// </summary>
    public void Load()
    {
        fadeToWhite.FadeInImg(fadeToWhite.GetComponent<Image>());
        StartCoroutine(LoadAfterFade());
    }

    IEnumerator LoadAfterFade()
    {
        yield return new WaitForSeconds(1);
        SceneManager.LoadScene(sceneToLoad);
    }
}
