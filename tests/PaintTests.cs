/*
 * Painting is tested end to end: ink gauges and their layout, colour swaps, the reticle, the blob,
 * and paintable surfaces. It covers their materials, filling, neighbours, blocked colours,
 * coverage, saved textures and mesh listing. Panels come from Level.Paintable and are stepped
 * through Host, then read back through their property blocks and fields. Across the asserts, the
 * coverage vector holds red in x, green in y, blue in z and black in w.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Paintables, gauges, the reticle and the blob.</summary>
public class PaintTests
{
    /// <summary>
    /// A new instance runs for each fact, so the host is reset before every test.
    /// </summary>
    public PaintTests() => Host.Reset();

    /// <summary>
    /// Every panel is named "Panel", which the save test relies on for the file name "Panel.png".
    /// </summary>
    static PaintableObject Paintable() => Level.Paintable("Panel", new Vector3(0, 0, 5), Vector3.one);

    [Fact]
    public void GaugeLaysOutItsImagesFromHeightSizeAndFill()
    {
        PaintReserveUI gauge = ComponentTests.Make<PaintReserveUI>(default, typeof(RectTransform));
        gauge.color = BrushColors.Blue;
        gauge.top = ComponentTests.Make<Image>(default, typeof(RectTransform));
        gauge.middle = ComponentTests.Make<Image>(default, typeof(RectTransform));
        gauge.bottom = ComponentTests.Make<Image>(default, typeof(RectTransform));
        Host.Step();
        Assert.Equal(ColorPallet.GetColor(BrushColors.Blue), gauge.middle.color);

        gauge.size = 2;
        gauge.paintAmount = 150;

        Assert.Equal(150, gauge.paintAmount);
        // 150 of paint in a gauge of size 2 fills 0.75, that is 150 / (2 × 100).
        Assert.Equal(0.75f, gauge.centerFill);
        Assert.Equal(0.75f, gauge.middle.fillAmount);
        // Expected layout for size 2: a middle of 256 by 512, the top 128 up, the bottom 256 down,
        // and the whole gauge raised 128.
        Assert.Equal(new Vector2(256, 512), gauge.middle.rectTransform.sizeDelta);
        Assert.Equal(128, gauge.top.rectTransform.localPosition.y);
        Assert.Equal(-256, gauge.bottom.rectTransform.localPosition.y);
        Assert.Equal(128, gauge.transform.localPosition.y);
    }

    [Fact]
    public void ASwapWithThreeColoursRotatesEveryGauge()
    {
        Level level = new Level();
        // Clicking while looking at the brush, then pressing 1 and 2, sets up the three colours
        // the swap needs.
        level.Play("Mouse0 " + level.Look(level.brush.transform));
        level.Play("Alpha1");
        level.Play("Alpha2");

        level.Play("Space");
        // Space swaps the colours and 90 frames let it finish; red is then the brush colour, and
        // each gauge is back on its root.
        level.Play("x90");

        RectTransform[] gauges = level.paintUI.colorsDontChange, roots = level.paintUI.roots;
        Assert.Equal(BrushColors.Red, level.player.painterScript.brushColor);
        Assert.Equal(roots[0].position, gauges[0].position);
        Assert.Equal(roots[1].position, gauges[1].position);
        Assert.Equal(roots[2].position, gauges[2].position);
    }

    [Fact]
    public void ReticleSizesItselfAndMirrorsTheEquippedGauge()
    {
        Level level = new Level();
        ReticleManager reticle = level.reticleManager;
        level.colorManager.equiptReserve.centerFill = 0.25f;
        level.Play("");
        // One frame later the reticle copies the equipped gauge's fill of 0.25 and has its full
        // size of 64.
        Assert.Equal(0.25f, reticle.reticle.GetComponent<Image>().fillAmount);
        Assert.Equal(new Vector2(64, 64), reticle.reticle.sizeDelta);
        Assert.Equal(new Vector2(0.5f, 0.5f), ReticleManager.GetRectScreenPos(new Vector2(1920, 1080)));

        reticle.ChangeCursorSize();
        level.Play("x70");
        // Each call toggles the scale over 70 frames: to 0.5, about 32 wide, then back to 1.
        Assert.Equal(0.5f, reticle.reticleScale, 1);
        Assert.InRange(reticle.reticle.sizeDelta.x, 31, 32);
        reticle.ChangeCursorSize();
        level.Play("x70");
        Assert.Equal(1, reticle.reticleScale, 1);
    }

    [Fact]
    public void ReticleBeforeStartIsTheScreenCentreWithAWarning()
    {
        Vector2 position = default;
        // With no reticle started, the call still gives the screen centre but logs a warning.
        string log = PlayerTests.Logged(() => position = ReticleManager.GetRectScreenPos(new Vector2(800, 600)));
        Assert.Equal(new Vector2(0.5f, 0.5f), position);
        Assert.Contains("Reticle is missing", log);
    }

    [Fact]
    public void FollowMouseAndShowAndUnlockReticle()
    {
        FollowMouse follow = ComponentTests.Make<FollowMouse>();
        follow.ret = ComponentTests.Make<Image>(default, typeof(RectTransform)).transform;
        ComponentTests.Make<ShowAndUnlockReticle>();
        // Both components act on the next step: the image follows the mouse, and the cursor is
        // shown and confined.
        Host.mousePosition = new Vector3(12, 34, 0);

        Host.Step();

        Assert.Equal(new Vector3(12, 34, 0), follow.ret.position);
        Assert.True(Cursor.visible);
        Assert.Equal(CursorLockMode.Confined, Cursor.lockState);
    }

    [Fact]
    public void BlobPaintsItselfAndFadesFromOneToZero()
    {
        PaintableObject body = Paintable();
        Blob blob = body.gameObject.AddComponent<Blob>();
        blob.drawController = new ShaderDrawMethod(ComponentTests.Make<Camera>());
        blob.thisColor = BrushColors.Green;
        blob.thisMat = new Material(Shader.Find("Blob"));
        blob.endcolor = "_EndColor";
        blob.transition = "_Transition";
        Host.Run(2);
        // After two steps the end colour is the palette's green in linear space, and the blob has
        // painted its own body green only.
        Assert.Equal(ColorPallet.GetColor(BrushColors.Green).linear, blob.thisMat.GetColor("_EndColor"));
        Assert.True(body.surfaceAreaCoveredByColors.y > 0);
        Assert.Equal(0, body.surfaceAreaCoveredByColors.x);

        blob.StartFade();
        // The value drops by 2/60 a step, with the first drop taken within StartFade itself. 15
        // steps later it is 1 − 16 × 2/60 ≈ 0.47, and 16 more end it at exactly 0.
        Assert.Equal(1 - 2f / 60, blob.thisMat.GetFloat("_Transition"), 4);
        Host.Run(15);
        Assert.InRange(blob.thisMat.GetFloat("_Transition"), 0.4f, 0.5f);
        Host.Run(16);
        Assert.Equal(0, blob.thisMat.GetFloat("_Transition"));
    }

    [Fact]
    public void MaskAndOverlayBehavioursFillTheMaterialBlock()
    {
        PaintableObject panel = Paintable();
        MaskPaint mask = panel.gameObject.AddComponent<MaskPaint>();
        mask.textureMask = new Texture2D(8, 8);
        mask.texMaskColor = BrushColors.Green;
        OverlayOnPaint overlay = panel.gameObject.AddComponent<OverlayOnPaint>();
        overlay.overlayTexture = new Texture2D(8, 8);
        Host.Step();

        var block = new MaterialPropertyBlock();
        panel.MeshRend.GetPropertyBlock(block);
        // The mask, its colour, the overlay and the blurred texture all land in the renderer's
        // block, and the fillable panel takes the fill material.
        Assert.Same(mask.textureMask, block.GetTexture("_RawMaskTex"));
        Assert.Equal(ShaderDrawMethod.colorMap[BrushColors.Green], block.GetColor("_MaskingColor"));
        Assert.Same(overlay.overlayTexture, block.GetTexture("_OverlayTexture"));
        Assert.Same(panel.blurTex, block.GetTexture("_MainTex"));
        Assert.Same(ColorPallet.PaintFillMat, panel.MeshRend.sharedMaterial);
        Assert.Equal("Mask", mask.MaterialStringRequirement);

        panel.resourceStrings.Add("Overlay");
        panel.resourceStrings.Add("Mask");
        // Adding Overlay before Mask still names the material PaintMaskOverlay.
        Assert.Equal("PaintMaskOverlay", panel.ResourceString);
    }

    [Fact]
    public void AMaskedOrPlainPaintableTakesItsMaterial()
    {
        PaintableObject masked = Paintable(), plain = Paintable();
        // With filling switched off through the host, a mask texture picks the mask material, and
        // a plain panel the plain one.
        Host.Set(masked, "isFillable", false);
        Host.Set(plain, "isFillable", false);
        masked.textureMask = new Texture2D(4, 4);
        Host.Step();

        Assert.Same(ColorPallet.PaintMaskMat, masked.MeshRend.sharedMaterial);
        Assert.Same(ColorPallet.PaintMat, plain.MeshRend.sharedMaterial);
    }

    [Fact]
    public void FillingByHandPaintsTheTextureAndTheNeighbours()
    {
        PaintableObject panel = Paintable(), neighbour = Paintable(), startsFilled = Paintable();
        panel.FillNeighbors.Add(neighbour);
        neighbour.FillNeighbors.Add(panel);
        startsFilled.shouldStartFilled = true;
        startsFilled.initialFillColor = BrushColors.Blue;
        Host.Step();
        // A panel set to start filled starts with its colour from the colour map.
        Assert.Equal(ShaderDrawMethod.colorMap[BrushColors.Blue], startsFilled.storedTex.initializationColor);

        panel.surfaceAreaCoveredByColors = Vector4.one;
        // Coverage is set to all ones first to show that a fill resets it to zero; the neighbour
        // then takes green too.
        panel.FillObject(BrushColors.Green);
        Assert.Equal(ShaderDrawMethod.colorMap[BrushColors.Green], panel.storedTex.initializationColor);
        Assert.Equal(Vector4.zero, panel.surfaceAreaCoveredByColors);
        Assert.Equal(BrushColors.Green, neighbour.fillColor);

        panel.FillObjectViaInt(2);
        // The number 2 gives blue here, and the fill reaches the neighbour.
        Assert.Equal(ShaderDrawMethod.colorMap[BrushColors.Blue], neighbour.storedTex.initializationColor);

        Texture2D picture = new Texture2D(16, 16);
        panel.FillObject(picture);
        Assert.Same(picture, neighbour.storedTex.initializationTexture);
        // A picture fill reaches the neighbour's texture, and the panel's own colour goes back to
        // white.
        Assert.Equal(Color.white, panel.storedTex.initializationColor);
    }

    [Fact]
    public void ABlockedColourIsNeitherPaintableNorCounted()
    {
        PaintableObject panel = Paintable();
        panel.red = true;
        Host.Step();
        Assert.False(panel.CanPaintThisColor(BrushColors.Red));
        Assert.True(panel.CanPaintThisColor(BrushColors.Green));

        var painter = new ShaderDrawMethod(ComponentTests.Make<Camera>());
        // Painting red is refused, and the coverage stays at zero.
        panel.WriteToSurface(0.2f, panel.transform.position, painter, BrushColors.Red);
        Assert.Equal(Vector4.zero, panel.surfaceAreaCoveredByColors);
        panel.WriteToSurface(0.2f, panel.transform.position, painter, BrushColors.Blue);
        // A blue dot of radius 0.2 adds its area, π × 0.2² ≈ 0.126, to z.
        Assert.Equal(0.2f * 0.2f * Mathf.PI, panel.surfaceAreaCoveredByColors.z, 4);
    }

    [Fact]
    public void ABlackFillRaisesItsOwnEvent()
    {
        PaintableObject panel = Paintable();
        bool blue = false, black = false;
        panel.OnFilledInBlue.AddListener(() => blue = true);
        panel.OnFilledInBlack.AddListener(() => black = true);
        Host.Step();

        panel.surfaceAreaCoveredByColors = new Vector4(0, 0, 0, 0.9f);
        // Black starts at 0.9, so a dot of about 0.126 takes it past 1, raising the black event
        // but not the blue one.
        panel.WriteToSurface(0.2f, panel.transform.position, new ShaderDrawMethod(ComponentTests.Make<Camera>()), BrushColors.Black);
        Assert.True(black && !blue);
        Assert.Equal(BrushColors.Black, panel.fillColor);
    }

    [Fact]
    public void ASavedTextureIsLoadedFromThePersistentFolder()
    {
        Application.persistentDataPath = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
        PaintableObject panel = Paintable();
        panel.saveBetweenScenes = true;
        // Only the PNG header of a 64 by 32 texture is written, which is enough for LoadImage to
        // read the size.
        File.WriteAllBytes(Path.Combine(Application.persistentDataPath, "Panel.png"), new Texture2D(64, 32).EncodeToPNG());
        Host.Step();

        // Loading sets the saved texture as the stored texture's start, and the stored texture as
        // the block's main texture.
        panel.ViewSaveTexture();

        Assert.Equal(64, panel.saveTexture.width);
        Assert.Equal(32, panel.saveTexture.height);
        Assert.Same(panel.saveTexture, panel.storedTex.initializationTexture);
        var block = new MaterialPropertyBlock();
        panel.MeshRend.GetPropertyBlock(block);
        Assert.Same(panel.storedTex, block.GetTexture("_MainTex"));

        // Saving on destroy stays off while the global switch is off.
        File.Delete(Path.Combine(Application.persistentDataPath, "Panel.png"));
        UnityEngine.Object.Destroy(panel.gameObject);
        Host.Step();
        Assert.Empty(Directory.GetFiles(Application.persistentDataPath));
        // Directory.Delete without recursion throws on a folder that is not empty, so cleanup
        // depends on nothing having been saved.
        Directory.Delete(Application.persistentDataPath);
    }

    [Fact]
    public void MeshCheckerListsTrianglesUvsVerticesAndSortedIndices()
    {
        PaintableObject panel = Paintable();
        MeshChecker checker = panel.gameObject.AddComponent<MeshChecker>();
        Host.Step();

        // The panel's quad has triangles (0, 2, 1) and (2, 3, 1). Their six indices, sorted, give
        // 0, 1, 1, 2, 2, 3.
        Assert.Equal(new[] { new[] { 0, 2, 1 }, new[] { 2, 3, 1 } }, checker.triangles);
        Assert.Equal(new[] { 0, 1, 1, 2, 2, 3 }, checker.tris);
        Assert.Equal(4, checker.uvs.Count);
        Assert.Equal(4, checker.verts.Count);
    }
}
