/*
 * Holds the global five-colour palette and the three shared paint materials. Assigning the palette
 * array pushes each entry, in linear space, to a global shader colour named "_" plus the
 * BrushColors member whose value is that index, so shaders and GetColor read the same values. The
 * materials are loaded lazily from Resources by name on first access.
 */
using UnityEngine;

public class ColorPallet
{
    /// <summary>
    /// Array position is the BrushColors value used both by GetColor and by the global shader
    /// colour names.
    /// </summary>
    public static UnityEngine.Color[] colorOptions = { new Color(1f, 0.101960786f, 0.16470589f), Color.green, Color.blue, Color.black, Color.white };

    /// <summary>
    /// Routing the initial array through the property setter publishes the defaults to shaders the
    /// first time the class is touched.
    /// </summary>
    static ColorPallet()
    {
        ColorOptions = colorOptions;
    }

    public static Color[] ColorOptions
    {
        get { return colorOptions; }
        set
        {
            colorOptions = value;
            for (int i = 0; i < ColorOptions.Length; i++)
            {
                Shader.SetGlobalColor("_" + System.Enum.GetName(typeof(BrushColors), i), ColorOptions[i].linear);
            }
        }
    }

    private static Material paintMat;
    private static Material paintMaskMat;
    private static Material paintFillMat;

    public static Material PaintMat
    {
        get
        {
            // Resources.Load returns null when no asset has this name, so a missing asset is
            // looked up again on each access.
            if (paintMat == null) paintMat = Resources.Load<Material>("PaintMat");
            return paintMat;
        }

        set
        {
            if (paintMat == null) paintMat = Resources.Load<Material>("PaintMat");
            paintMat = value;
        }
    }

    public static Material PaintMaskMat
    {
        get
        {
            if (paintMaskMat == null) paintMaskMat = Resources.Load<Material>("PaintMaskMat");
            return paintMaskMat;
        }

        set
        {
            if (paintMaskMat == null) paintMaskMat = Resources.Load<Material>("PaintMaskMat");
            paintMaskMat = value;
        }
    }

    public static Material PaintFillMat
    {
        get
        {
            if (paintFillMat == null) paintFillMat = Resources.Load<Material>("PaintFillMat");
            return paintFillMat;
        }

        set
        {
            if (paintFillMat == null) paintFillMat = Resources.Load<Material>("PaintFillMat");
            paintFillMat = value;
        }
    }

    #region Basic
    /// <summary>
    /// Creating an instance at play start forces the static constructor to run, so the global
    /// shader colours exist before any painting.
    /// </summary>
    [RuntimeInitializeOnLoadMethod]
    static ColorPallet CreateInitialColorPallet()
    {
        return new ColorPallet();
    }

    public static Color GetColor(BrushColors brushColor) { return ColorOptions[(int)brushColor]; }
    public static Color GetColor(int brushColor) { return ColorOptions[brushColor]; }

    public static void UpdateColorPallet(Color red, Color green, Color blue, Color black, Color white)
    {
        ColorOptions = new Color[]
        {
            red, green, blue, black, white
        };
    }
    #endregion
}
