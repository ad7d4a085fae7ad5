/*
 * Tracks red, green and blue fill levels from 0 to 100, and activates the object when an accepted
 * color reaches 100. Fill adds paint to the channel that matches the brush, and each channel
 * setter clamps the value before it activates or deactivates. Activation spreads through
 * connectedObjects, and an object flagged as a paint resource fills its own fillColor channel.
 * Activate also clears the gate, resource, upgrade and moves flags.
 */
using UnityEngine;

public class InteractiveObject : MonoBehaviour
{
    [Range(0, 100)]
    public float _redValue;
    public float redValue
    {
        get
        {
            return _redValue;
        }
        set
        {
            // wasFull is read before the write so that only a drop from exactly 100 deactivates.
            // For example, going from 100 to 80 deactivates, but going from 80 to 60 does not.
            bool wasFull = _redValue == 100;
            _redValue = value;

            _redValue = Mathf.Clamp(_redValue, 0f, 100f);
            // The loop acts once per matching entry, so a color listed twice calls Activate or
            // Deactivate twice, and a color that isn't listed changes the value with no effect.
            for (int i = 0; i < acceptedColors.Length; i++)
            {
                if (acceptedColors[i] == BrushColors.Red)
                {
                    // Adding paint to a full channel, such as 100 + 10 clamped back to 100, calls
                    // Activate again.
                    if (_redValue == 100)
                    {                        
                        Activate();
                    }
                    else if (activated && wasFull)
                    {
                        Deactivate();
                    }
                }
            }
        }
    }

    [Range(0, 100)]
    public float _greenValue;
    public float greenValue
    {
        get
        {
            return _greenValue;
        }
        set
        {
            bool wasFull = _greenValue == 100;
            _greenValue = value;

            _greenValue = Mathf.Clamp(_greenValue, 0f, 100f);
            for(int i = 0; i < acceptedColors.Length; i++)
            {
                if(acceptedColors[i] == BrushColors.Green)
                {
                    if(_greenValue == 100)
                    {
                        Activate();
                    }
                    else if(activated && wasFull)
                    {
                        Deactivate();
                    }
                }
            }
        }
    }

    [Range(0, 100)]
    public float _blueValue;
    public float blueValue
    {
        get
        {
            return _blueValue;
        }
        set
        {
            bool wasFull = _blueValue == 100;
            _blueValue = value;

            _blueValue = Mathf.Clamp(_blueValue, 0f, 100f);
            for (int i = 0; i < acceptedColors.Length; i++)
            {
                if (acceptedColors[i] == BrushColors.Blue)
                {
                    if (_blueValue == 100)
                    {
                        Activate();
                    }
                    else if(activated && wasFull)
                    {
                        Deactivate();
                    }
                }
            }
        }
    }

    public BrushColors fillColor;
    public bool activated;
    public Transform[] connectedObjects;
    [Header("Optional Values")]
    public BrushColors[] acceptedColors = new BrushColors[]{ BrushColors.Red, BrushColors.Green, BrushColors.Blue, BrushColors.Black, BrushColors.White_Clear };
    public bool isTheBrush;
    public bool isAGate;
    public bool isAPaintResource;
    public bool isAPaintUpgrade;

    public bool moves;
    public Transform targetPosition;

    /// <summary>
    /// amount may be negative; the setter clamps the result to the range 0 to 100, and any other
    /// brush color is ignored.
    /// </summary>
    public void Fill(float amount, BrushColors brushColor)
    {
        if(brushColor == BrushColors.Red)
        {
            redValue += amount;
        }
        else if(brushColor == BrushColors.Green)
        {
            greenValue += amount;
        }
        else if(brushColor == BrushColors.Blue)
        {
            blueValue += amount;
        }
    }
    
    public void Activate()
    {
        activated = true;

        if(isAPaintResource)
        {
            // The flag is cleared before the channel is set to 100, because that setter calls
            // Activate again and would otherwise repeat this fill without end.
            isAPaintResource = false;

            if (fillColor == BrushColors.Red)
            {
                redValue = 100;
            }
            else if (fillColor == BrushColors.Green)
            {
                greenValue = 100;
            }
            else if (fillColor == BrushColors.Blue)
            {
                blueValue = 100;
            }
        }

        isAGate = false;
        isAPaintResource = false;
        isAPaintUpgrade = false;
        moves = false;

        if (connectedObjects.Length > 0)
        {
            foreach(Transform transform in connectedObjects)
            {
                // Every connected object needs an InteractiveObject component. One that is already
                // activated is skipped, so links that form a cycle end.
                InteractiveObject linked = transform.GetComponent<InteractiveObject>();
                if (!linked.activated)
                    linked.Activate();
            }
        }
    }

    public void Deactivate()
    {
        // Channel values and the flags cleared by Activate stay as they are, so a later full
        // channel or an activated link can activate this object again.
        activated = false;

        if (connectedObjects.Length > 0)
        {
            foreach (Transform transform in connectedObjects)
            {
                // Deactivation cascades through the links that are still activated.
                InteractiveObject linked = transform.GetComponent<InteractiveObject>();
                if (linked.activated)
                    linked.Deactivate();
            }
        }
    }
}
