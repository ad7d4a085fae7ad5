/*
 * On Start, points the camera at each direct child of EnvironmentRoot in turn, renders into that
 * child's storedTex and logs the texture name.
 */
using UnityEngine;

public class ResetLevel : MonoBehaviour
{
    public Camera cam;
    public Transform EnvironmentRoot;

    public void Start()
    {
        ResetLevelRenderTextures();
    }

    public void ResetLevelRenderTextures()
    {
        foreach (Transform t in EnvironmentRoot.transform)
        {
            cam.targetTexture = t.GetComponent<PaintableObject>().storedTex;
            cam.Render();
            Debug.Log(t.GetComponent<PaintableObject>().storedTex.name);
        }
    }
}
