using UnityEngine;

public class ColorManager : MonoBehaviour {

    public static int colorInt = 0;

    // The color to change to
    public Color currentPaintColor;

    public Color red;
    public Color green;
    public Color blue;
    public Color black;
    public Color white;

    // from UI manager
    public PaintReserveUI equiptReserve;
    public PaintReserveUI [] reserves;

	// Use this for initialization
	void Awake ()
    {
        // Requires at least one reserve assigned; the first one is the equipped reserve at start.
        equiptReserve = reserves[0];

        // Update pallete
        ColorPallet.UpdateColorPallet(red, green, blue, black, white);
    }    
}
