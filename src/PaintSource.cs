using UnityEngine;

/// <summary>
/// A collider the player drains paint from with the right mouse button.
/// </summary>
public class PaintSource : MonoBehaviour
{
    public BrushColors paintColor;
    public bool limitedPaint;
    [SerializeField]
    float paintReserve = 100;

    /// <summary>
    /// Only a limited source keeps account; an unlimited one stays as it is and goes on giving.
    /// </summary>
    public float PaintReserve
    {
        get { return paintReserve; }
        set
        {
            if (limitedPaint)
                paintReserve = value;
        }
    }
}
