using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Blob : MonoBehaviour
{
    public ShaderDrawMethod drawController;
    public Material thisMat;

    /// <summary>
    /// Reads and writes the colour stored on drawController, so drawController must be assigned
    /// before first use.
    /// </summary>
    public BrushColors thisColor
    {
        get
        {
            return drawController.brushColor;
        }
        set
        {
            drawController.SetColor(value);
        }
    }

    public string startColor; //property id of the starting color
    public string endcolor; //property id of the ending color
    public string transition; //property id of the transition variabble

    // Start is called before the first frame update
    void Start()
    {
        // Sets the end colour from the current brush colour and zeroes the transition, so the
        // material starts fully on startColor.
        thisMat.SetColor(endcolor, ColorPallet.GetColor(thisColor).linear);
        thisMat.SetFloat(transition, 0f);
    }

    // Update is called once per frame
    void Update()
    {
        drawController.PaintObjects(Vector3.one * 0.5f); //paint ourselves
    }

    public void StartFade()
    {
        StartCoroutine(Fade());
    }

    IEnumerator Fade()
    {
        // Starts at 1 whatever the material currently holds, so each fade runs from the end colour
        // back down.
        float transitionValue = 1f;
        thisMat.SetFloat(transition, transitionValue);
        // The loop ends only once the material's transition value reaches 0; the value drops by 2
        // per second, so a fade takes about half a second.
        while (thisMat.GetFloat(transition) > 0f)
        {
            transitionValue -= Time.deltaTime * 2f;
            transitionValue = Mathf.Clamp(transitionValue, 0f, 1f);
            thisMat.SetFloat(transition, transitionValue);

            yield return null;
        }
    }
}
