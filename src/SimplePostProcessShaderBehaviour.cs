/*
 * Two-pass image effect: each frame's image goes through pass 0 of a material built from
 * shaderToUse into a cached texture, then through pass 1 into the destination.
 */
using UnityEngine;

public class SimplePostProcessShaderBehaviour : MonoBehaviour
{
    public Shader shaderToUse;
    Material mat;
    RenderTexture rendTexture;
    public int blurCount = 5;
    public float blurSize = 10;

    private void OnEnable()
    {
        mat = new Material(shaderToUse);
    }

    private void OnDisable()
    {
        // Frees the material and texture made while enabled; OnEnable makes a new material.
        Destroy(mat);
        Destroy(rendTexture);
    }

    private void OnRenderImage(RenderTexture source, RenderTexture destination)
    {

        // The offset scales with pixel size: at 1920 wide texelSize.x is 1/1920, so blurSize 10
        // gives 15/1920.
        mat.SetVector("_BlurSize", new Vector2(source.texelSize.x * (1.5f * blurSize), source.texelSize.y * (1.5f * blurSize)));

        // Made again at the source's size when the screen size changes.
        if (rendTexture == null || rendTexture.width != source.width || rendTexture.height != source.height)
        {
            Destroy(rendTexture);
            // Copies the size and format of the source.
            rendTexture = new RenderTexture(source);
        }

        Graphics.Blit(source, rendTexture, mat, 0);
        Graphics.Blit(rendTexture, destination, mat, 1);
    }
}
