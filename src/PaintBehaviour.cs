/*
 * Base for components that extend a PaintableObject on the same GameObject; PaintableObject finds
 * the OnInitializeMaterial and OnPaint hooks by reflection and calls them during material setup
 * and after each counted paint hit.
 */
using UnityEngine;

public abstract class PaintBehaviour : MonoBehaviour
{
    PaintableObject paintableObject;
    public PaintableObject PaintableObject
    {
        get
        {
            if (paintableObject == null)
                paintableObject = GetComponent<PaintableObject>();
            return paintableObject;
        }
        set
        {
            paintableObject = value;
        }
    }

    public virtual string MaterialStringRequirement { get { return string.Empty; } }

    protected virtual void OnReset()
    {
    }

    void Reset()
    {
        OnReset();
    }

    public virtual void OnInitializeMaterial(MaterialPropertyBlock _block)
    {
    }

    public virtual void OnPaint(BrushColors _brushColor)
    {
    }
}
