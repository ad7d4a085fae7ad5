/*
 * Drives the player through a scripted Level by feeding it input lines with Level.Play, then
 * checks painting, taking the brush, colour pickups and switching, paint sources and reserves, the
 * free reticle, the inventory ring, falling and portals. xUnit builds a new class instance for
 * each test, so every test starts from its own fresh Level. Logged captures console output, so
 * reserve amounts printed by the scripts can be checked as text.
 */
using System;
using System.IO;
using UnityEngine;
using UnityStandardAssets.Characters.FirstPerson;
using Xunit;

/// <summary>The player's jobs, through the example's level and keys.</summary>
public class PlayerTests
{
    readonly Level level = new Level();

    /// <summary>Runs the action and gives back what the scripts logged meanwhile.</summary>
    internal static string Logged(Action run)
    {
        // The previous writer is kept so the finally block restores it even if the action throws;
        // otherwise later tests would write into a stale StringWriter.
        TextWriter console = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try { run(); }
        finally { Console.SetOut(console); }
        return log.ToString();
    }

    /// <summary>
    /// All lines are played inside one capture, so the returned text covers the whole sequence.
    /// </summary>
    static string Logged(Level level, params string[] lines) => Logged(() => Array.ForEach(lines, level.Play));

    /// <summary>
    /// Pressing Mouse0 while Look aims at the brush is how the brush is taken.
    /// </summary>
    void TakeBrush() => level.Play("Mouse0 " + level.Look(level.brush.transform));

    /// <summary>Sweeps the free reticle across the wall, painting.</summary>
    void SweepWall(int strokes, string keys = "LeftAlt Mouse0")
    {
        // Aims at the wall, then a lone LeftAlt step frees the reticle before any stroke.
        level.Play("look 0 0");
        level.Play("LeftAlt");
        // Strokes alternate the reticle between x 800 and x 1120 at y 540, so each one drags
        // across the wall; with the default keys every line holds LeftAlt and Mouse0 together.
        for (int i = 0; i < strokes; i++) level.Play($"{keys} mouse {(i % 2 == 0 ? 800 : 1120)} 540");
    }

    /// <summary>
    /// Added to the painter's camera, it keeps the last destination texture passed to
    /// OnRenderImage, which shows where the painter last rendered.
    /// </summary>
    class RenderRecorder : MonoBehaviour
    {
        public RenderTexture target;
        void OnRenderImage(RenderTexture source, RenderTexture destination) => target = destination;
    }

    [Fact]
    public void PaintingFillsTheWallWithRedAndItsNeighbours()
    {
        bool raised = false;
        level.wall.OnFilledInRed.AddListener(() => raised = true);
        // Making the portal frame a fill neighbour lets the test check that a fill spreads to it.
        level.wall.FillNeighbors.Add(level.portalFrame);
        var recorder = level.player.painterScript.Cam.gameObject.AddComponent<RenderRecorder>();
        TakeBrush();

        SweepWall(2);
        // After two strokes the camera has rendered into the wall's own texture, and red covers
        // between 10% and 80% of it, which is not yet enough to count as filled.
        Assert.Same(level.wall.storedTex, recorder.target);
        Assert.InRange(level.wall.surfaceAreaCoveredByColors.x, 0.1f, 0.8f);
        Assert.False(level.wall.isFilledIn);
        // Four more strokes push coverage past the fill point, which raises OnFilledInRed and
        // gives red to the neighbour as well.
        SweepWall(4);

        Assert.True(raised);
        Assert.True(level.wall.isFilledIn);
        Assert.Equal(BrushColors.Red, level.wall.fillColor);
        Assert.Equal(BrushColors.Red, level.portalFrame.fillColor);
        // Once filled, the wall's texture is expected to be reinitialised with the mapped colour
        // for red.
        Assert.Equal(ShaderDrawMethod.colorMap[BrushColors.Red], level.wall.storedTex.initializationColor);
    }

    [Fact]
    public void AStrokeOntoANearerPanelDrawsWhereItHits()
    {
        // The panel is expected to be hit by the strokes aimed at look 9 0 and look 15 0 before
        // they reach the wall.
        PaintableObject panel = Level.Paintable("Panel", new Vector3(2, 1.6f, 5.5f), new Vector3(2, 1, 1));
        TakeBrush();
        // A step with no input separates taking the brush from the first stroke.
        level.Play("");
        level.Play("Mouse0 look 9 0");
        level.Play("Mouse0 look 15 0");
        Assert.True(panel.surfaceAreaCoveredByColors.x > 0);
    }

    [Fact]
    public void PaintingNeedsTheBrush()
    {
        // The same strokes as the filling test, but without TakeBrush, so every coverage channel
        // must stay at zero.
        SweepWall(6);
        Assert.Equal(Vector4.zero, level.wall.surfaceAreaCoveredByColors);
    }

    [Fact]
    public void HoldingFClearsTheAimedObject()
    {
        var recorder = level.player.painterScript.Cam.gameObject.AddComponent<RenderRecorder>();
        TakeBrush();
        level.Play("look 0 0");
        // Merely aiming renders nothing; holding F is what makes the painter render into the
        // wall's texture.
        Assert.Null(recorder.target);

        level.Play("F");

        Assert.Same(level.wall.storedTex, recorder.target);
    }

    [Fact]
    public void AimingAtTheBrushTakesItAndMovesThePlayer()
    {
        Assert.True(level.reticleManager.blobReticle.activeSelf);

        TakeBrush();

        Assert.True(level.player.hasBrush);
        Assert.True(level.reticleManager.additionalBrushUI.activeSelf);
        Assert.False(level.reticleManager.blobReticle.activeSelf);
        // Taking the brush also moves the player to levelPositions[1].
        Assert.Equal(level.levelPositions[1].position, level.player.transform.position);
    }

    [Fact]
    public void RightClickOnGreenEquipsItShowsItsGaugeAndTakesThePickup()
    {
        TakeBrush();
        level.Play("Mouse1 " + level.Look(level.greenPickup.transform));
        level.Play("");

        Assert.Equal(BrushColors.Green, level.player.painterScript.brushColor);
        Assert.Same(level.gauges[1], level.colorManager.equiptReserve);
        Assert.True(level.gauges[1].gameObject.activeInHierarchy);
        // Gauge size 2 logs as 200 paint, and size 3 as 300 in the upgrade test, so each size step
        // is worth 100.
        Assert.Equal(2, level.gauges[1].size);
        Assert.Equal(2, level.paintUI.numberOfColors);
        // Unity's overloaded == reports a destroyed object as null, so this checks that the pickup
        // was consumed.
        Assert.True(level.greenPickup == null);
        Assert.Contains("Green Paint:200", Logged(level, ""));

        // Alpha1 gives green and Alpha2 gives blue, one colour per number key.
        level.Play("Alpha2");
        Assert.Equal(BrushColors.Blue, level.player.painterScript.brushColor);
        Assert.True(level.gauges[2].gameObject.activeInHierarchy);
    }

    [Fact]
    public void RightClickOnAnUpgradeRaisesTheReserve()
    {
        TakeBrush();
        level.Play("Mouse1 " + level.Look(level.redUpgrade.transform));

        Assert.Equal(3, level.gauges[0].size);
        Assert.True(level.redUpgrade == null);
        Assert.Contains("Red Paint:300", Logged(level, ""));
    }

    [Fact]
    public void HoldingRightOnAPaintSourceDrainsItIntoItsColour()
    {
        TakeBrush();
        // Red starts full at 200, so raising its limit by 100 leaves room to take paint from the
        // source.
        level.player.redMinMax.y += 100;
        string aim = level.Look(level.redSource);

        // Mouse1 is held on the source for thirty steps, then an empty step lets the reserve be
        // logged.
        string log = Logged(level, "Mouse1 x30 " + aim, "");

        // The source falls from 100 to 95 (checked to one decimal place) while red rises from 200
        // to 205, so paint moves across unit for unit.
        Assert.Equal(95, level.redSource.PaintReserve, 1);
        Assert.Contains("Red Paint:205", log);
    }

    [Fact]
    public void PaintSourceRules()
    {
        TakeBrush();
        level.player.redMinMax.y += 100;
        string aim = level.Look(level.redSource);

        // A full colour takes nothing, so the source keeps its paint.
        level.player.redMinMax.y -= 100;
        level.Play("Mouse1 x30 " + aim);
        // Precision 3 means the reserve must still read 100 to three decimal places.
        Assert.Equal(100, level.redSource.PaintReserve, 3);

        // An empty limited source gives nothing.
        level.player.redMinMax.y += 100;
        level.redSource.PaintReserve = 0;
        Assert.Contains("Red Paint:200", Logged(level, "Mouse1 x30 " + aim, ""));

        // An unlimited one gives and keeps what it has.
        level.redSource.limitedPaint = false;
        // Writes the field named paintReserve directly rather than through the PaintReserve
        // property.
        Host.Set(level.redSource, "paintReserve", 50f);
        Assert.Contains("Red Paint:205", Logged(level, "Mouse1 x30 " + aim, ""));
        // Red still gains 5, yet the unlimited source stays at 50.
        Assert.Equal(50, level.redSource.PaintReserve);
    }

    [Fact]
    public void SpaceSwapsThroughTheOwnedColoursOnEveryPress()
    {
        TakeBrush();
        level.Play("Alpha1");
        Assert.Equal(BrushColors.Green, level.player.painterScript.brushColor);

        // Space swaps back to red, tints the reticle in red's linear colour and locks switching,
        // so an immediate second press changes nothing.
        level.Play("Space");
        Assert.Equal(BrushColors.Red, level.player.painterScript.brushColor);
        Assert.Equal(ColorPallet.GetColor(BrushColors.Red).linear, level.reticleManager.reticle.GetComponent<UnityEngine.UI.Image>().color);
        Assert.False(level.paintUI.canSwitchPaint);
        level.Play("Space");
        Assert.Equal(BrushColors.Red, level.player.painterScript.brushColor);

        // After 90 steps switching is allowed again and the UI colours are back at their root
        // positions.
        level.Play("x90");
        Assert.True(level.paintUI.canSwitchPaint);
        Assert.Equal(level.paintUI.roots[1].position, level.paintUI.colorsDontChange[1].position);
        Assert.Equal(level.paintUI.roots[0].position, level.paintUI.colorsDontChange[0].position);
        Assert.Equal(1, level.gauges[1].centerFill);
        level.Play("Space");
        Assert.Equal(BrushColors.Green, level.player.painterScript.brushColor);
        Assert.Same(level.gauges[1], level.colorManager.equiptReserve);
    }

    [Fact]
    public void WithFinitePaintPaintingDrainsTheColourUntilItStops()
    {
        TakeBrush();
        // OffInfinite makes painting cost paint: two painting steps take red from 200 to about
        // 199.9.
        level.player.OffInfinite();
        Assert.Contains("Red Paint:199.9", Logged(level, "Mouse0 look 0 0 x2", ""));

        // With this drain rate one step empties red, so the later sweeps must leave the coverage
        // unchanged.
        level.player.drainRate = 1e6f;
        level.Play("Mouse0");
        Vector4 covered = level.wall.surfaceAreaCoveredByColors;
        SweepWall(6);
        Assert.Equal(covered, level.wall.surfaceAreaCoveredByColors);

        // A drained colour fills again at a source.
        level.Play("Mouse1 x30 " + level.Look(level.redSource));
        // Thirty steps at the source refill the drained red to between 4 and 5.
        Assert.InRange(level.colorManager.equiptReserve.paintAmount, 4, 5);
    }

    [Fact]
    public void LeftAltFreesTheReticleUntilReleased()
    {
        var controller = level.player.GetComponent<FirstPersonController>();
        // While LeftAlt is held, the first-person controller is off and the reticle follows the
        // mouse.
        level.Play("LeftAlt mouse 300 200");
        level.Play("LeftAlt mouse 400 250");

        Assert.False(controller.enabled);
        Assert.Equal(new Vector3(400, 250, 0), level.reticleManager.reticle.position);

        // Releasing LeftAlt turns the controller back on and recentres the reticle at (960, 540),
        // and later mouse moves no longer shift it.
        level.Play("mouse 500 500");
        Assert.True(controller.enabled);
        Assert.Equal(new Vector3(960, 540, 0), level.reticleManager.reticle.position);
        level.Play("mouse 600 600");
        Assert.Equal(new Vector3(960, 540, 0), level.reticleManager.reticle.position);
    }

    [Fact]
    public void EOpensTheInventoryRingAndQSelects()
    {
        InventoryUI inventory = level.inventory;
        // Twenty steps after E, the two items have moved out to 200 above and 200 below the
        // centre.
        level.Play("E");
        level.Play("x20");

        Assert.True(inventory.invenRoot.activeSelf);
        Vector3 centre = new Vector3(960, 540, 0);
        Assert.Equal(centre + new Vector3(0, 200, 0), inventory.itemUIElements[0].transform.position);
        Assert.Equal(centre - new Vector3(0, 200, 0), inventory.itemUIElements[1].transform.position);
        ItemUI lantern = inventory.itemUIElements[0].GetComponent<ItemUI>(), drops = inventory.itemUIElements[1].GetComponent<ItemUI>();
        Assert.Equal("Lantern", lantern.itemImage.sprite.name);
        // The lantern hides its amount badge; the other item shows a count of 1.
        Assert.False(lantern.amountCount.activeSelf);
        Assert.True(drops.amountCount.activeSelf);
        Assert.Equal("1", drops.count.text);
        Assert.Equal(inventory.itemUIElements[0].transform.position, inventory.selector.transform.position);

        // Each Q moves the selector to the next item, wrapping from the last item back to the
        // first.
        level.Play("Q");
        level.Play("");
        Assert.Equal(inventory.itemUIElements[1].transform.position, inventory.selector.transform.position);
        level.Play("Q");
        level.Play("");
        Assert.Equal(inventory.itemUIElements[0].transform.position, inventory.selector.transform.position);

        // Closing the ring returns the items to the centre and leaves no placement routines in
        // enumers.
        level.Play("E");
        level.Play("x5");
        Assert.False(inventory.invenRoot.activeSelf);
        Assert.Equal(centre, inventory.itemUIElements[0].transform.position);
        Assert.Empty(inventory.enumers);
    }

    [Fact]
    public void ClosingTheInventoryMidwayStopsThePlacing()
    {
        // Closing one step after opening must stop the placing, so twenty steps later item 1 is
        // still at the centre and not 200 below it.
        level.Play("E");
        level.Play("");
        level.Play("E");
        level.Play("x20");
        Assert.Equal(new Vector3(960, 540, 0), level.inventory.itemUIElements[1].transform.position);
    }

    [Fact]
    public void FallingPutsThePlayerBackWhereLastGrounded()
    {
        // Twenty-three steps at (3, 0, 2) leave that spot as the last grounded place; dropping to
        // y -10 must bring the player back there.
        level.Play("at 3 0 2");
        level.Play("x130");
        level.Play("at 0 -10 0");
        Assert.Equal(new Vector3(3, 0, 2), level.player.transform.position);
    }

    [Fact]
    public void AnActivePortalSendsThePlayerByItsFrameColour()
    {
        bool ported = false;
        level.portal.OnPort.AddListener(() => ported = true);
        // While the frame is unfilled, standing in the portal neither fires OnPort nor moves the
        // player.
        level.Play("at 5 0 5");
        Assert.False(ported);
        Assert.Equal(new Vector3(5, 0, 5), level.player.transform.position);

        level.Play("at 0 0 0");
        // The frame's colour and its green-fill event are set directly instead of by painting.
        level.portalFrame.fillColor = BrushColors.Green;
        level.portalFrame.OnFilledInGreen.Invoke();
        level.Play("at 5 0 5");

        Assert.True(ported);
        // A green frame sends the player to levelPositions[3].
        Assert.Equal(level.levelPositions[3].position, level.player.transform.position);
    }
}
