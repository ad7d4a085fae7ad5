/*
 * Level components are tested on game objects built in code, with frames driven through Host.Step
 * and Host.Run or through Level.Play scripts. Each test then checks component fields, transforms
 * or counted events. Make, Body and Trigger build the objects: a bare component, a tagged moving
 * body, or a component behind a trigger box. Expected numbers across the tests take each step as
 * 1/60 s. The QuadDrag case shows this: 3 − 9/60 is one step of drag equal to speed squared.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>Level components on objects built with the stand-in, stepped frame by frame.</summary>
public class ComponentTests
{
    /// <summary>
    /// xUnit builds a new instance for every fact, so the host is reset before each test.
    /// </summary>
    public ComponentTests() => Host.Reset();

    /// <summary>
    /// The extra types are attached when the object is built; T is added last, after the position
    /// is set, and the default position is the origin.
    /// </summary>
    internal static T Make<T>(Vector3 position = default, params Type[] types) where T : Component
    {
        var go = new GameObject(typeof(T).Name, types);
        go.transform.position = position;
        return go.AddComponent<T>();
    }

    /// <summary>
    /// A box collider with a Rigidbody and a tag; it is what the triggers and the kick react to.
    /// </summary>
    static BoxCollider Body(Vector3 position, string tag = "Untagged")
    {
        BoxCollider box = Make<BoxCollider>(position, typeof(Rigidbody));
        box.tag = tag;
        return box;
    }

    /// <summary>
    /// T shares its object with a box collider marked as a trigger, so bodies moved into it fire
    /// its enter and exit handling.
    /// </summary>
    static T Trigger<T>(Vector3 position) where T : Component
    {
        T component = Make<T>(position, typeof(BoxCollider));
        component.GetComponent<BoxCollider>().isTrigger = true;
        return component;
    }

    [Fact]
    public void FallingMorphObjectGoesBackToItsStartAndStops()
    {
        // A flat trigger at y = −10, widened to 50 by 50, sits under the falling parent.
        Trigger<SendBackPlayer>(new Vector3(0, -10, 0)).transform.localScale = new Vector3(50, 1, 50);
        Rigidbody parent = Make<Rigidbody>(new Vector3(0, -3, 0));
        parent.velocity = new Vector3(0, -5, 0);
        MorphObject morph = Make<MorphObject>(new Vector3(0, -3, 0), typeof(BoxCollider));
        morph.tag = "MorphObject";
        morph.transform.SetParent(parent.transform);
        morph.startPos = new GameObject("Start").transform;
        morph.startPos.position = new Vector3(1, 2, 3);
        // The parent is still at y = −3, above the trigger, so one step must leave its velocity as
        // set.
        Host.Step();
        Assert.Equal(new Vector3(0, -5, 0), parent.velocity);

        // The parent is moved into the trigger directly rather than left to fall, so the next
        // single step decides the outcome.
        parent.transform.position = new Vector3(0, -10, 0);
        Host.Step();

        // Inside the trigger, the parent's velocity is zeroed and the tagged child jumps to its
        // start point.
        Assert.Equal(Vector3.zero, parent.velocity);
        Assert.Equal(new Vector3(1, 2, 3), morph.transform.position);
    }

    [Fact]
    public void FillingAnAcceptedColourToFullActivatesTheObjectAndItsLinks()
    {
        InteractiveObject gate = Make<InteractiveObject>(), door = Make<InteractiveObject>();
        gate.connectedObjects = new[] { door.transform };
        door.connectedObjects = new[] { gate.transform };

        // Fills add up and stop at a cap: 60 and then 60 leave red at 100, not 120, and only the
        // second, full fill activates.
        gate.Fill(60, BrushColors.Red);
        Assert.False(gate.activated);
        gate.Fill(60, BrushColors.Red);
        Assert.Equal(100, gate.redValue);
        Assert.True(gate.activated);
        // Gate and door link to each other, so the activation must also end when it comes back
        // around the loop.
        Assert.True(door.activated);
        // A part of another colour leaves it activated while red stays full.
        gate.Fill(30, BrushColors.Green);
        Assert.True(gate.activated);

        // A negative fill takes red below 100, which deactivates the gate and, through the link,
        // the door.
        gate.Fill(-1, BrushColors.Red);
        Assert.False(gate.activated);
        Assert.False(door.activated);
    }

    [Fact]
    public void InteractiveObjectRules()
    {
        // A colour that is not accepted, and black, change nothing.
        InteractiveObject blueOnly = Make<InteractiveObject>();
        // Only blue is accepted here, so the red and black fills below must leave the object
        // inactive.
        blueOnly.acceptedColors = new[] { BrushColors.Blue };
        blueOnly.Fill(100, BrushColors.Red);
        blueOnly.Fill(100, BrushColors.Black);
        Assert.False(blueOnly.activated);
        blueOnly.Fill(100, BrushColors.Blue);
        Assert.True(blueOnly.activated);

        // A paint resource fills its own colour once, and stops being one.
        InteractiveObject resource = Make<InteractiveObject>();
        resource.isAPaintResource = true;
        resource.fillColor = BrushColors.Green;
        // Activating a paint resource sets only its own colour, green, to 100.
        resource.Activate();
        Assert.Equal(100, resource.greenValue);
        Assert.Equal(0, resource.redValue);
        Assert.False(resource.isAPaintResource);
    }

    [Fact]
    public void SignTurnsToThePlayerAndPlaysItsFlipbookWhileInside()
    {
        Level level = new Level();
        // The sign's trigger sits at (0, 1, 3), so the player placed at (0, 0, 2.2) below is
        // inside it and at the origin is outside it.
        FacePlayer sign = Trigger<FacePlayer>(new Vector3(0, 1, 3));
        sign.element = sign.gameObject.AddComponent<WorldUIElement>();
        sign.element.isOn = sign.element.isAnimated = true;
        sign.element.delayBetweenImages = 0.5f;
        sign.element.UIanimImages = new[] { Make<Image>(), Make<Image>() };

        level.Play("at 0 0 2.2");
        Image[] images = sign.element.UIanimImages;
        Assert.True(images[0].enabled && !images[1].enabled);
        // The sign must face the camera: the dot product of its forward with the unit direction to
        // the camera is 1 to four places.
        Assert.Equal(1, Vector3.Dot(sign.transform.forward, (level.playerCam.position - sign.transform.position).normalized), 4);
        // 30 steps are 0.5 s, the delay between images, so the flipbook has moved on to the second
        // image.
        level.Play("x30");
        Assert.True(!images[0].enabled && images[1].enabled);

        // Leaving the trigger hides both images and clears the sign's camera reference.
        level.Play("at 0 0 0");
        level.Play("x60");
        Assert.True(!images[0].enabled && !images[1].enabled);
        Assert.Null(sign.playerCam);

        // Shown twice and then hidden, the flipbook stays hidden.
        sign.element.activeForPlayer = true;
        sign.element.activeForPlayer = true;
        sign.element.activeForPlayer = false;
        level.Play("x60");
        Assert.True(!images[0].enabled && !images[1].enabled);
    }

    /// <summary>A sign with a dialogue, in front of the player.</summary>
    static DialogueUI Dialogue(string text)
    {
        FacePlayer sign = Trigger<FacePlayer>(new Vector3(0, 1, 3));
        DialogueUI dialogue = sign.dialogueElement = sign.gameObject.AddComponent<DialogueUI>();
        dialogue.textField = Make<TMPro.TextMeshProUGUI>();
        dialogue.isOn = true;
        dialogue.targetDialogue = text;
        dialogue.characterRate = 0.05f;
        return dialogue;
    }

    [Fact]
    public void DialogueTypesItsTextWordByWordWhileThePlayerIsInside()
    {
        Level level = new Level();
        DialogueUI dialogue = Dialogue("hi there");
        // One frame with the player outside already splits the text into words that keep their
        // trailing space, so "hi there" gives "hi " and "there".
        level.Play("");
        Assert.Equal(new[] { "hi ", "there" }, dialogue.words);

        level.Play("at 0 0 2.2");
        // The first frame inside types one character.
        Assert.Equal("h", dialogue.textField.text);
        level.Play("x60");
        Assert.Equal("hi there", dialogue.textField.text);

        // Stepping out of the trigger empties the text field at once.
        level.Play("at 0 0 0");
        Assert.Equal("", dialogue.textField.text);

        // Shown twice and then hidden, it types nothing more.
        dialogue.activeForPlayer = true;
        dialogue.activeForPlayer = true;
        dialogue.activeForPlayer = false;
        level.Play("x60");
        Assert.Equal("", dialogue.textField.text);
    }

    [Fact]
    public void AnEmptyDialogueTypesNothing()
    {
        Level level = new Level();
        DialogueUI dialogue = Dialogue("");
        level.Play("at 0 0 2.2");
        level.Play("x60");
        // An empty target gives no words at all, and the field stays empty after 60 steps inside.
        Assert.Empty(dialogue.words);
        Assert.Equal("", dialogue.textField.text);
    }

    [Fact]
    public void GroupFadesBlockPausingUntilTheyEnd()
    {
        FadeManager fades = Make<FadeManager>();
        CanvasGroup group = Make<CanvasGroup>();
        // The group starts fully transparent, so the fade-in covers the whole range from 0 to 1.
        group.alpha = 0;
        Host.Step();

        fades.FadeInGroup(group);
        // Pausing is blocked from the moment the fade starts, before any step has run.
        Assert.False(PauseManager.canPause);
        Host.Run(70);
        Assert.Equal(1, group.alpha);
        Assert.True(group.interactable);
        Assert.True(PauseManager.canPause);

        fades.FadeOutGroup(group);
        Host.Run(30);
        // After 30 steps the fade-out is still running and pausing stays blocked; by 70 steps the
        // group's object is switched off and pausing is allowed again.
        Assert.False(PauseManager.canPause);
        Host.Run(40);
        Assert.False(group.gameObject.activeSelf);
        Assert.True(PauseManager.canPause);
    }

    [Fact]
    public void ImagesDissolveInAndOutOneFadeAtATime()
    {
        FadeManager fades = Make<FadeManager>(default, typeof(Image));
        Image image = fades.GetComponent<Image>();
        RawImage raw = Make<RawImage>();
        image.material = new Material(Shader.Find("UI/Dissolve"));
        raw.material = new Material(Shader.Find("UI/Dissolve"));
        Host.Step();
        // After its first step the image's dissolve value is 1, fully dissolved, before any fade
        // has run.
        Assert.Equal(1, image.material.GetFloat("_DissolveAmount"));

        fades.FadeInImg(image);
        Host.Run(70);
        Assert.Equal(0, image.material.GetFloat("_DissolveAmount"));
        fades.FadeOutImg(image);
        // The fade-out is given 130 steps, more than the 70 the fade-in needed, to return the
        // value to 1.
        Host.Run(130);
        Assert.Equal(1, image.material.GetFloat("_DissolveAmount"));

        // A new image fade stops the one before it, so the fade-out no longer raises the value.
        fades.FadeOutRaw(raw);
        Host.Run(10);
        fades.FadeInRaw(raw);
        Host.Run(130);
        Assert.Equal(0, raw.material.GetFloat("_DissolveAmount"));
    }

    [Fact]
    public void ScenesLoadAtOnceOrAfterTheFadeToWhite()
    {
        SceneLoad load = Make<SceneLoad>();
        load.sceneToLoad = "Level2";
        load.Load();
        // SceneLoad switches the active scene within the call, with no step in between.
        Assert.Equal("Level2", SceneManager.GetActiveScene().name);

        SceneLoader loader = Make<SceneLoader>();
        loader.sceneToLoad = "End";
        loader.fadeToWhite = Make<FadeManager>(default, typeof(Image));
        loader.fadeToWhite.GetComponent<Image>().material = new Material(Shader.Find("UI/Dissolve"));
        Host.Step();
        loader.Load();
        // 50 steps into the loader's fade, the old scene is still active and the dissolve value
        // lies between 0 and 0.5; by 65 steps the new scene is active.
        Host.Run(50);
        Assert.Equal("Level2", SceneManager.GetActiveScene().name);
        Assert.InRange(loader.fadeToWhite.GetComponent<Image>().material.GetFloat("_DissolveAmount"), 0, 0.5f);
        Host.Run(15);
        Assert.Equal("End", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void FlyMovesTurnsRunsAndKeepsItsHeight()
    {
        Fly fly = Make<Fly>();
        Host.keys.Add(KeyCode.W);
        Host.Run(60);
        // 60 steps with W held move the fly 100 units along z, which is 100 units a second.
        Assert.Equal(100, fly.transform.position.z, 1);

        Host.keys.Add(KeyCode.E);
        Host.Run(30);
        // E, still with W held, raises it to y = 10 in 30 steps; adding Space then leaves the
        // height at 10.
        Assert.Equal(10, fly.transform.position.y, 1);
        Host.keys.Add(KeyCode.Space);
        Host.Run(30);
        Assert.Equal(10, fly.transform.position.y, 1);

        Host.keys.Clear();
        Host.keys.Add(KeyCode.RightArrow);
        Host.Run(10);
        // The right arrow alone turns the fly about y.
        Assert.True(fly.transform.eulerAngles.y > 0.1f);

        Host.keys.Clear();
        Host.keys.Add(KeyCode.LeftShift);
        Host.keys.Add(KeyCode.W);
        // W stays held from here on; the z before one step with Shift held is kept to measure that
        // step.
        float z = fly.transform.position.z;
        Host.Step();
        Host.keys.Remove(KeyCode.LeftShift);
        Host.keys.Add(KeyCode.LeftControl);
        // Only the move along z counts: the comparison point keeps the current x and y with the
        // old z. It must exceed two walking steps of 100/60.
        float run = Vector3.Distance(fly.transform.position, new Vector3(fly.transform.position.x, fly.transform.position.y, z));
        Assert.True(run > 100f / 60 * 2);
        Vector3 before = fly.transform.position;
        Host.Step();
        // With Control held instead of Shift, one step covers 25/60, or 25 units a second.
        Assert.Equal(25f / 60, Vector3.Distance(before, fly.transform.position), 3);
    }

    [Fact]
    public void PushKicksTheBodyInFrontWithThePlayersForce()
    {
        Level level = new Level();
        Push push = level.player.gameObject.AddComponent<Push>();
        push.kickPoint = level.playerCam;
        // ~0 sets every bit, so the kick's mask takes all layers.
        push.kickMask = ~0;
        Rigidbody near = Body(new Vector3(0, 1.6f, 1.5f)).GetComponent<Rigidbody>();
        // Both bodies sit at camera height in front of the player; the near one is 1.5 units away
        // and the far one 4.
        Rigidbody far = Body(new Vector3(0, 1.6f, 4)).GetComponent<Rigidbody>();

        level.Play("");

        // After one frame the near body moves at 300/60 along z, and the far one, out of reach, is
        // untouched.
        Assert.Equal(300f / 60, near.velocity.z, 3);
        Assert.Equal(Vector3.zero, far.velocity);
    }

    [Fact]
    public void QuadDragSlowsMovingBodiesBySpeedSquared()
    {
        QuadDrag drag = Make<QuadDrag>(default, typeof(Rigidbody));
        Rigidbody body = drag.GetComponent<Rigidbody>();
        body.velocity = new Vector3(3, 0, 0);

        Host.Step();

        // Drag of speed squared over one step: 3² = 9 units a second, times 1/60, takes 0.15 off
        // the speed, leaving 2.85.
        Assert.Equal(3 - 9f / 60, body.velocity.x, 4);
    }

    [Fact]
    public void TriggerVolumeRaisesItsEventsForItsTagOnly()
    {
        TriggerVolume volume = Trigger<TriggerVolume>(Vector3.zero);
        volume.triggerTag = "Player";
        int entered = 0, exited = 0;
        volume.enterTriggerEvent.AddListener(() => entered++);
        volume.exitTriggerEvent.AddListener(() => exited++);
        // Both bodies start at x = 5, outside the volume, and are moved in one at a time.
        BoxCollider player = Body(new Vector3(5, 0, 0), "Player"), other = Body(new Vector3(5, 0, 0));

        other.transform.position = Vector3.zero;
        Host.Step();
        // The untagged body entering raises nothing; the Player-tagged one then raises one enter,
        // and moving it out raises one exit.
        Assert.Equal(0, entered);
        player.transform.position = Vector3.zero;
        Host.Step();
        Assert.Equal(1, entered);
        player.transform.position = new Vector3(5, 0, 0);
        Host.Step();
        Assert.Equal(1, exited);
    }

    [Fact]
    public void ActivateEndRaisesItsEventThenShowsTheMessage()
    {
        ActivateEnd end = Trigger<ActivateEnd>(Vector3.zero);
        end.endMessage = new GameObject("Message");
        end.endMessage.SetActive(false);
        bool ended = false;
        end.endEvent.AddListener(() => ended = true);
        Host.Step();

        // A body placed on the trigger raises the end event within that step.
        Body(Vector3.zero);
        Host.Step();
        Assert.True(ended);
        // The message must still be hidden 85 steps later and shown 10 steps after that.
        Host.Run(85);
        Assert.False(end.endMessage.activeSelf);
        Host.Run(10);
        Assert.True(end.endMessage.activeSelf);
    }

    [Fact]
    public void YibYingYirFiresOnceWhenCheckingAndAllThreeAreSet()
    {
        YibYingYir puzzle = Make<YibYingYir>();
        int fired = 0;
        puzzle.AllActiveEvent.AddListener(() => fired++);
        puzzle.ActivateYir();
        puzzle.ActivateYib();
        puzzle.ActivateChecking();
        Host.Step();
        // Yir, Yib and checking are set but Ying is not, so nothing fires.
        Assert.Equal(0, fired);

        puzzle.ActivateYing();
        Host.Run(3);
        // Over three steps with all set, the event fires once, not once a step.
        Assert.Equal(1, fired);
    }

    [Fact]
    public void RotateToAngleTurnsToTheTargetAndBack()
    {
        RotateToAngle door = Make<RotateToAngle>();
        door.targetAngle = new Vector3(0, 0, 90);
        Host.Step();

        door.RotToTarget();
        Host.Run(30);
        // 30 steps in, the door is at about half of its 90 degrees; after 61 steps it is at 90 and
        // marked as rotated.
        Assert.InRange(door.transform.eulerAngles.z, 44, 48);
        Host.Run(31);
        Assert.Equal(90, door.transform.eulerAngles.z, 1);
        Assert.True(door.hasRotated);

        door.RotFromTarget();
        Host.Run(61);
        // Turning back also takes 61 steps and ends within a degree of the identity rotation.
        Assert.Equal(0, Quaternion.Angle(Quaternion.identity, door.transform.rotation), 1);
    }

    [Fact]
    public void DropSpawnerCopiesItsDropEveryDelay()
    {
        DropSpawner spawner = Make<DropSpawner>(new Vector3(1, 2, 3));
        // The drop template is parked at y = −50 so that the sphere at the spawner counts only its
        // copies.
        spawner.dropToSpawn = Make<BoxCollider>(new Vector3(0, -50, 0)).gameObject;
        spawner.delay = 1;
        int Drops() => Physics.OverlapSphere(new Vector3(1, 2, 3), 0.1f, ~0).Length;

        Host.Run(45);
        // With a delay of 1, no copy has appeared after 45 steps, one is there after 78, and three
        // after 210. Copies stay where they spawn.
        Assert.Equal(0, Drops());
        Host.Run(33);
        Assert.Equal(1, Drops());
        Host.Run(132);
        Assert.Equal(3, Drops());
    }
}
