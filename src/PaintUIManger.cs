/*
 * Animates the row of paint-reserve wedges when the player cycles colours. NextColor decides where
 * each wedge goes, then coroutines drain the moving wedge's paint, slide it along a curve to its
 * new root and refill it, while the others slide straight across. The shared amount field is the
 * move's progress that both coroutine kinds read, and canSwitchPaint is false while a wedge
 * travels.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PaintUIManger : MonoBehaviour {

    // The color reserves UI
    public RectTransform[] colors;
    /// <summary>
    /// Fixed order of the three wedges, used to rebuild colors when a colour is picked up.
    /// </summary>
    public RectTransform[] colorsDontChange;

  
    // The "roots"; positions on screen the wedges can end up after shifting
    public RectTransform[] roots;
    public AnimationCurve yCurve;
    [Range(0, 1)]
    public float amount;

    public float fillOfMovedPaint = 0;

    int _colorInt = 0;
	public int colorInt
    {
        get
        {
            return _colorInt;
        }
        set
        {
            _colorInt = value;
            // Only 0 to 2 are kept; setting 5 stores 2 and setting -1 stores 0.
            _colorInt = Mathf.Clamp(_colorInt, 0, 2);
        }
    }
    
    public int numberOfColors = 3;

    public bool canSwitchPaint = true;

    public void NextColor(int colorInt)
    {
        // Wraps the index into the three wedges, e.g. colorInt 4 gives first 1, second 2, final 0;
        // the parameter hides the colorInt property.
        int firstColor = (int)Mathf.Repeat(colorInt, 3);
        int secondColor = (int)Mathf.Repeat(colorInt + 1, 3);
        int finalColor = (int)Mathf.Repeat(colorInt + 2, 3);

        if (numberOfColors == 1)
        {
            firstColor = (int)Mathf.Repeat(colorInt, 1);
        }
        else if (numberOfColors == 2)
        {
            firstColor = (int)Mathf.Repeat(colorInt, 2);
            secondColor = (int)Mathf.Repeat(colorInt + 1, 2);

            StartCoroutine(MoveUIOverToRoot(colors[firstColor], roots[1].position));
            StartCoroutine(MoveUILeftToRoot(colors[secondColor], roots[0].position));
        }
        else if (numberOfColors == 3)
        {
            StartCoroutine(MoveUIOverToRoot(colors[firstColor], roots[2].position));
            StartCoroutine(MoveUILeftToRoot(colors[secondColor], roots[0].position));
            StartCoroutine(MoveUILeftToRoot(colors[finalColor], roots[1].position));
        }
    }

    public void PickUpGreen()
    {
        numberOfColors += 1;

        colorsDontChange[1].transform.gameObject.SetActive(true);

        // The wedge at colorsDontChange[1] becomes colors[0] and is snapped to roots[0], the
        // others follow in order, and the selection index is reset to 0.
        colors = new RectTransform[] { colorsDontChange[1], colorsDontChange[0], colorsDontChange[2] };
        _colorInt = 0;
        colorsDontChange[1].position = roots[0].position;
        colorsDontChange[0].position = roots[1].position;
        colorsDontChange[2].position = roots[2].position;
    }

    public void PickUpBlue()
    {
        numberOfColors += 1;
        
        colorsDontChange[2].transform.gameObject.SetActive(true);

        colors = new RectTransform[] { colorsDontChange[2], colorsDontChange[0], colorsDontChange[1] };
        _colorInt = 0;
        colorsDontChange[2].position = roots[0].position;
        colorsDontChange[0].position = roots[1].position;
        colorsDontChange[1].position = roots[2].position;
    }

    IEnumerator MoveUIOverToRoot(RectTransform UI, Vector3 target)
    { 
        canSwitchPaint = false;
        // The starting fill is stored so the wedge can be refilled to it after the move;
        // paintAmount drops 800 per second, so a reading of 100 drains in 0.125 s.
        fillOfMovedPaint = UI.GetChild(0).transform.GetComponent<PaintReserveUI>().paintAmount;
        while (UI.GetChild(0).transform.GetComponent<PaintReserveUI>().paintAmount > 0)
        {
            UI.GetChild(0).transform.GetComponent<PaintReserveUI>().paintAmount -= Time.deltaTime * 800;
            UI.GetChild(0).transform.GetComponent<PaintReserveUI>().calcFill();
            yield return null;
        }
        
        Vector3 startPos = UI.position;
        while (amount <= 1)
        {
            amount += Time.deltaTime * 2;
            yield return null;
            // Position is set after the yield, dropped below the target by the curve value times
            // 48.
            UI.position = new Vector3(Mathf.Lerp(startPos.x, target.x, amount), target.y - (yCurve.Evaluate(amount) * 48), 0);
        }
        while (UI.GetChild(0).transform.GetComponent<PaintReserveUI>().paintAmount < fillOfMovedPaint)
        {
            UI.GetChild(0).transform.GetComponent<PaintReserveUI>().paintAmount += Time.deltaTime * 800;
            UI.GetChild(0).transform.GetComponent<PaintReserveUI>().calcFill();
            yield return null;
        }
        // Set exactly to the stored value, since the refill loop can overshoot by up to one
        // frame's step.
        UI.GetChild(0).transform.GetComponent<PaintReserveUI>().paintAmount = fillOfMovedPaint;
        UI.GetChild(0).transform.GetComponent<PaintReserveUI>().calcFill();
        canSwitchPaint = true;
    }

    IEnumerator MoveUILeftToRoot(RectTransform UI, Vector3 target)
    {
        yield return new WaitForSeconds(0.1f);
        Vector3 startPos = UI.position;
        // This loop does not change amount; it moves the wedge only while MoveUIOverToRoot raises
        // the shared amount, and it begins 0.1 s after that coroutine.
        while (amount <= 1)
        {
            yield return null;
            UI.position = new Vector3(Mathf.Lerp(startPos.x, target.x, amount), target.y, 0);
        }
    }
}
