/*
 * Checks that a ColorManager, after one host step, publishes its five colours as the linear-space
 * global shader colours, and that ColorPallet then returns the same colours by BrushColors value
 * and by plain index.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class PaletteTests
{
    [Fact]
    public void ColorManagerColoursBecomeTheGlobalShaderColours()
    {
        Host.Reset();
        ColorManager manager = new GameObject("GameManager").AddComponent<ColorManager>();
        GameObject gauge = new GameObject("Gauge", typeof(RectTransform), typeof(PaintReserveUI));
        gauge.SetActive(false);
        manager.reserves = new[] { gauge.GetComponent<PaintReserveUI>() };
        manager.red = new Color(0.9f, 0.1f, 0.1f);
        manager.green = new Color(0.2f, 0.8f, 0.3f);
        manager.blue = new Color(0.1f, 0.2f, 0.7f);
        manager.black = new Color(0.05f, 0.05f, 0.05f);
        manager.white = new Color(0.95f, 0.95f, 0.9f);

        Host.Step();

        // The globals are compared with .linear, so each shader colour must be the linear-space
        // conversion of its field, not the field itself.
        Assert.Equal(manager.red.linear, Shader.GetGlobalColor("_Red"));
        Assert.Equal(manager.green.linear, Shader.GetGlobalColor("_Green"));
        Assert.Equal(manager.blue.linear, Shader.GetGlobalColor("_Blue"));
        Assert.Equal(manager.black.linear, Shader.GetGlobalColor("_Black"));
        Assert.Equal(manager.white.linear, Shader.GetGlobalColor("_White_Clear"));
        Assert.Equal(manager.blue, ColorPallet.GetColor(BrushColors.Blue));
        // Index 1 is expected to give green, matching the BrushColors order.
        Assert.Equal(manager.green, ColorPallet.GetColor(1));
    }
}
