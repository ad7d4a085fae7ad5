using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ExecuteInEditMode makes Start run in the editor too, so colours update while editing.
/// </summary>
[ExecuteInEditMode]
public class PaintReserveUI : MonoBehaviour
{
    public BrushColors color;
    public Image top;
    // Served as the base for the reserve; therefore sets the polygon based off its width/height
    public Image middle;
    public Image bottom;

    [SerializeField]
    int m_height = 128, m_size = 1;
    [SerializeField, Range(0, 1)]
    float m_centerFill = 1, m_otherFill = 1;
    [SerializeField, Range(0,100)]
    float _paintAmount = 100;

    // Use this for initialization
    public void Start ()
    {
        UpdateColor();
    }

    /// <summary>
    /// Updates the nonmasked image components being based off middle image
    /// </summary>
    public void UpdatePositionBasedOnSize()
    {
        Vector3 storedPosition = GetComponent<RectTransform>().localPosition;
        // Shifts up by a fixed 128 units each call, whatever the size, so repeated size changes
        // keep stacking the offset.
        Vector3 newPosition = storedPosition + new Vector3(0, 128, 0);
        GetComponent<RectTransform>().localPosition = newPosition;
        
    }

    /// <summary>
    /// Updates the paint reserve UI by setting the mask based off the center UI image
    /// </summary>
    public void UpdatePaintReserve()
    {
        
        // Middle is twice height wide and twice height times size tall; e.g. height 128, size 1
        // gives 256 by 256.
        middle.rectTransform.sizeDelta = new Vector2(height * 2, (height * 2) * size);
        // Top sits at -height*size when empty and +height*size when full; e.g. fill 0.5 puts it at
        // 0.
        top.rectTransform.localPosition = new Vector3(0, Mathf.Lerp(-height*size, height*size, centerFill), 0);

        middle.fillAmount = centerFill;
        
        bottom.rectTransform.localPosition = new Vector3(0, -height * size, 0);
    }

    public void UpdateColor()
    {
        top.color = ColorPallet.GetColor(color);
        middle.color = ColorPallet.GetColor(color);
        bottom.color = ColorPallet.GetColor(color);
    }

    public void calcFill()
    {
        // Maps the stored 0–100 to 0–1; e.g. 40 gives 0.4.
        centerFill = _paintAmount / 100;

    }

    // Get set
    public int height
    {
        get
        {
            return m_height;
        }
        set
        {
            m_height = value;
            UpdatePaintReserve();
        }
    }

    public int size
    {
        get
        {
            return m_size;
        }
        set
        {
            m_size = value;
            UpdatePaintReserve();
            UpdatePositionBasedOnSize();
        }
    }

    public float paintAmount
    {
        get
        {
            return _paintAmount * size;
        }
        set
        {
            _paintAmount = value;
            // The stored amount is divided by size, so with size 2 setting 100 stores 50.
            _paintAmount = _paintAmount / size;
            UpdatePaintReserve();
            // Fill is recalculated after the layout update, and the centerFill setter lays out
            // again with the new value.
            calcFill();

        }
    }

    public float centerFill {
        get
        {
            return m_centerFill;
        }
        set
        {
            m_centerFill = value;
            UpdatePaintReserve();
        }
    }

    public float otherFill {
        get
        {
            return m_otherFill;
        }
        set
        {
            m_otherFill = value;
            UpdatePaintReserve();
        }
    }
}
