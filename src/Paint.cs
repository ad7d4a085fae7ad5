/*
 * Two optional add-ons for a PaintableObject: one supplies a mask texture and masking colour, the
 * other an overlay texture. Each adds its texture to the renderer's property block when
 * PaintableObject calls OnInitializeMaterial through reflection. Each reports a material tag only
 * while a texture is assigned.
 */
using UnityEngine;

public class MaskPaint : PaintBehaviour
{
    public BrushColors texMaskColor;
    public Texture textureMask;

    public override string MaterialStringRequirement
    {
        get
        {
            return textureMask != null ? "Mask" : string.Empty;
        }
    }

    public void OnInitializeMaterial(MaterialPropertyBlock _block)
    {
        if (textureMask != null)
        {
            _block.SetTexture("_RawMaskTex", textureMask);
            _block.SetColor("_MaskingColor", ShaderDrawMethod.colorMap[texMaskColor].linear);
        }
    }
}

[RequireComponent(typeof(PaintableObject))]
public class OverlayOnPaint : PaintBehaviour
{
    public Texture overlayTexture;

    public override string MaterialStringRequirement
    {
        get
        {
            return overlayTexture != null ? "Overlay" : string.Empty;
        }
    }

    public void OnInitializeMaterial(MaterialPropertyBlock _block)
    {
        if (overlayTexture != null)
        {
            _block.SetTexture("_OverlayTexture", overlayTexture);
        }
    }
}
