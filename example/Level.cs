// The example level: plays Unity's part by building the scene in code, as the editor would have laid it
// out, and stepping it one line of keys at a time.
using System;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.FirstPerson;

/// <summary>
/// Builds the whole example scene in its constructor. Play then turns each line of text into held
/// keys, mouse and pose changes and runs frames through Host, and Status reports the result. Every
/// object is made through Place, Ui, Solid, Paintable or Gauge, so parenting and positions follow
/// one rule. The public fields keep the objects that Program and the line commands need.
/// </summary>
public class Level
{
    public const int PaintLayer = 3; // ShaderDrawMethod's mask of 10 takes layers 1 and 3

    public Player player;
    public Transform playerCam;
    public ColorManager colorManager;
    public ReticleManager reticleManager;
    public PaintUIManger paintUI;
    public PaintReserveUI[] gauges;
    public InventoryUI inventory;
    public PaintableObject wall, portalFrame;
    public Portals portal;
    public PaintSource redSource;
    public TriggerVolume finitePaintTrigger;
    public GameObject brush, greenPickup, bluePickup, redUpgrade;
    /// <summary>
    /// Filled in the order the constructor lists the positions, so LevelPosition2 is at (10, 0, 0).
    /// LevelManager shares this array, and SetPlayerPosition takes an index into it, 0 to 4.
    /// </summary>
    public Transform[] levelPositions;

    /// <summary>Builds the level and steps its first frame.</summary>
    public Level()
    {
        // Reset destroys whatever an earlier Level built and restarts time and input, so a second
        // Level starts again at frame 0. It leaves the scripts' statics alone, which is why the
        // next line sets one.
        Host.Reset();
        ReticleManager._followMouse = false; // as at a fresh start
        // Centred half a unit down with a height of 1, so the floor's top is at y = 0.
        Solid("Floor", new Vector3(0, -0.5f, 0), new Vector3(40, 1, 40));

        // Game manager: colours, reticle, level positions.
        GameObject manager = new GameObject("GameManager");
        Transform canvas = Ui("Canvas", null).transform;
        // The gauges must exist before ColorManager is given them as reserves. They are built in
        // Red, Green, Blue order, so index 0 is red.
        gauges = new[] { BrushColors.Red, BrushColors.Green, BrushColors.Blue }.Select(c => Gauge(c, canvas)).ToArray();
        colorManager = manager.AddComponent<ColorManager>();
        colorManager.red = ColorPallet.colorOptions[0];
        colorManager.green = Color.green;
        colorManager.blue = Color.blue;
        colorManager.black = Color.black;
        colorManager.white = Color.white;
        colorManager.reserves = gauges;
        reticleManager = manager.AddComponent<ReticleManager>();
        reticleManager.reticle = Ui("Reticle", canvas, typeof(Image)).GetComponent<RectTransform>();
        reticleManager.subRet = Ui("SubReticle", canvas, typeof(Image)).GetComponent<RectTransform>();
        reticleManager.blobRet = Ui("BlobReticle", canvas).GetComponent<RectTransform>();
        reticleManager.blobReticle = reticleManager.blobRet.gameObject;
        reticleManager.additionalBrushUI = Ui("BrushUI", canvas);
        reticleManager.additionalBrushUI.SetActive(false);
        reticleManager.baseRetSize = new Vector2(64, 64);
        reticleManager.subRetSize = new Vector2(32, 32);
        // Integer halves of the screen, 960 by 540 for a 1920 by 1080 screen.
        Vector3 centre = new Vector3(Screen.width / 2, Screen.height / 2, 0);
        reticleManager.reticle.position = reticleManager.blobRet.position = centre;
        levelPositions = new[] { new Vector3(0, 0, 0), new Vector3(0, 0, 1), new Vector3(10, 0, 0), new Vector3(-10, 0, 0), new Vector3(0, 0, -10) }
            .Select((p, i) => Place(new GameObject("LevelPosition" + i), p).transform).ToArray();
        manager.AddComponent<LevelManager>().levelPositions = levelPositions;

        // The gauges' on-screen slots; green and blue stay hidden until picked up.
        paintUI = Ui("PaintUI", canvas).AddComponent<PaintUIManger>();
        // Each gauge's parent is the slot that Gauge made for it, so these are the three slots in
        // red, green, blue order.
        paintUI.colorsDontChange = gauges.Select(g => g.transform.parent.GetComponent<RectTransform>()).ToArray();
        // ToArray makes a second array holding the same slots, so reordering colors leaves
        // colorsDontChange in its fixed order.
        paintUI.colors = paintUI.colorsDontChange.ToArray();
        paintUI.roots = Enumerable.Range(0, 3).Select(i => Ui("Root" + i, canvas).GetComponent<RectTransform>()).ToArray();
        paintUI.numberOfColors = 1; // only red is owned at the start
        paintUI.yCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.5f, 1), new Keyframe(1, 0));
        for (int i = 0; i < 3; i++)
            paintUI.roots[i].position = paintUI.colorsDontChange[i].position = new Vector3(100 + 150 * i, 100, 0);
        paintUI.colorsDontChange[1].gameObject.SetActive(false);
        paintUI.colorsDontChange[2].gameObject.SetActive(false);

        // Inventory ring, closed.
        GameObject invenRoot = Ui("Inventory", canvas);
        inventory = invenRoot.AddComponent<InventoryUI>();
        inventory.invenRoot = invenRoot;
        inventory.selector = Ui("Selector", invenRoot.transform);
        for (int i = 0; i < 2; i++)
        {
            ItemUI item = Ui("Item" + i, invenRoot.transform).AddComponent<ItemUI>();
            item.itemImage = Ui("Icon", item.transform, typeof(Image)).GetComponent<Image>();
            item.amountCount = Ui("Amount", item.transform);
            // The count sits under Amount, so when FillOutUI hides Amount for a non-consumable,
            // the count is hidden with it.
            item.count = Ui("Count", item.amountCount.transform, typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
            inventory.itemUIElements.Add(item.gameObject);
        }
        // FillOutUI groups held items by objectName in order. The Lantern takes element 0 with no
        // count shown, and the Paint drop takes element 1 with a count of 1; SelectedItem reports
        // these sprite names.
        inventory.heldItems.Add(new UniqueObject { objectName = "Lantern", tool = true, itemIcon = new Sprite { name = "Lantern" } });
        inventory.heldItems.Add(new UniqueObject { objectName = "Paint drop", consumable = true, itemIcon = new Sprite { name = "Paint drop" } });
        // While invenRoot is inactive, Host gives InventoryUI and the item elements no Awake, no
        // Update and no coroutines.
        invenRoot.SetActive(false);

        // The player: body, camera, paint camera.
        GameObject body = Place(new GameObject("Player", typeof(CharacterController), typeof(FirstPersonController)), Vector3.zero);
        body.tag = "Player";
        body.GetComponent<CharacterController>().center = new Vector3(0, 1, 0);
        // A child of the body at eye height 1.6, so it moves and turns with the body; Look
        // measures its angles from here.
        GameObject cam = Place(new GameObject("PlayerCam", typeof(Camera)), new Vector3(0, 1.6f, 0), body.transform);
        cam.tag = "MainCamera";
        playerCam = cam.transform;
        GameObject paintCam = Place(new GameObject("PaintCam", typeof(Camera)), Vector3.zero, playerCam);
        player = body.AddComponent<Player>();
        player.player = body.transform;
        player.playerScript = player;
        player.playerCam = playerCam;
        player.painterScript = new ShaderDrawMethod(paintCam.GetComponent<Camera>());
        player.clrMngr = colorManager;
        player.uiMan = paintUI;
        player.invUI = inventory;
        player.hasInventory = true;
        player.particleEffect = Place(new GameObject("Particles"), Vector3.zero).transform;
        player.particleMat = new Material(Shader.Find("Particles/Standard Unlit"));
        player.redMinMax = player.greenMinMax = player.blueMinMax = new Vector2(0, 100);

        // In the room: the wall, the pickups, a limited red source, a portal, the trigger that makes
        // paint finite and the fall trigger.
        wall = Paintable("Wall", new Vector3(0, 1.6f, 6), new Vector3(2, 1, 1));
        brush = Solid("Brush", new Vector3(-2, 1.2f, 4), new Vector3(0.3f, 0.3f, 0.3f), "Brush");
        greenPickup = Solid("GreenPaint", new Vector3(2, 1.6f, 4), new Vector3(0.4f, 0.4f, 0.4f), "Green");
        bluePickup = Solid("BluePaint", new Vector3(3, 1.6f, 2), new Vector3(0.4f, 0.4f, 0.4f), "Blue");
        redUpgrade = Solid("RedUpgrade", new Vector3(-3, 1.6f, 2), new Vector3(0.4f, 0.4f, 0.4f), "RedUpgrade");
        // paintColor keeps its default, Red. limitedPaint lets the PaintReserve setter take
        // effect, starting from 100.
        redSource = Solid("RedSource", new Vector3(-1.5f, 1.6f, 5), new Vector3(0.5f, 0.5f, 0.5f)).AddComponent<PaintSource>();
        redSource.limitedPaint = true;
        portalFrame = Paintable("PortalFrame", new Vector3(5, 1.6f, 6), new Vector3(1, 2, 1));
        GameObject portalTrigger = Solid("Portal", new Vector3(5, 1, 5), new Vector3(1.5f, 1, 1));
        portalTrigger.GetComponent<BoxCollider>().isTrigger = true;
        portalTrigger.transform.SetParent(portalFrame.transform); // scaled by the frame to 2 high
        portal = portalTrigger.AddComponent<Portals>();
        portal.lvmgr = manager.GetComponent<LevelManager>();
        portal.redInt = 2;
        portal.greenInt = 3;
        portal.blueInt = 4;
        portalFrame.OnFilledInRed.AddListener(portal.ActivatePortal);
        portalFrame.OnFilledInGreen.AddListener(portal.ActivatePortal);
        portalFrame.OnFilledInBlue.AddListener(portal.ActivatePortal);
        finitePaintTrigger = Solid("FinitePaintTrigger", new Vector3(0, 0.5f, -3), new Vector3(2, 1, 2)).AddComponent<TriggerVolume>();
        finitePaintTrigger.GetComponent<BoxCollider>().isTrigger = true;
        finitePaintTrigger.triggerTag = "Player";
        finitePaintTrigger.enterTriggerEvent.AddListener(player.OffInfinite);
        // Ten units below the floor and 100 by 100, wider than the 40 by 40 floor, so anything
        // falling off the edge meets it.
        GameObject fall = Solid("FallTrigger", new Vector3(0, -10, 0), new Vector3(100, 1, 100));
        fall.GetComponent<BoxCollider>().isTrigger = true;
        fall.AddComponent<SendBackPlayer>();

        // Runs Awake, OnEnable and Start for every active component, then FixedUpdate and Update,
        // so the first Status is read after frame 1.
        Host.Step();
    }

    /// <summary>
    /// One line of input: KeyCode names held, "mouse X Y" (pixels), "look YAW PITCH" (degrees),
    /// "at X Y Z" (the player's position) and "xN" (the line for N frames).
    /// </summary>
    public void Play(string line)
    {
        // Empty entries are dropped, so extra spaces do no harm, and an empty line runs one frame
        // with no keys held.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        int frames = 1;
        // Keys are held only during the frames of the line that names them. For "Mouse0 x3",
        // GetKeyDown is true on the first frame and GetKey on all three; a following line without
        // Mouse0 gives GetKeyUp on its first frame.
        Host.keys.Clear();
        for (int i = 0; i < words.Length; i++)
        {
            string w = words[i];
            // Each argument is read with words[++i]. A missing argument throws
            // IndexOutOfRangeException and a bad number throws FormatException; Program reports
            // both as not understood.
            if (w == "mouse") Host.mousePosition = new Vector3(Number(words[++i]), Number(words[++i]), 0);
            else if (w == "look")
            {
                // Yaw turns the body and pitch the camera, each replacing its earlier rotation.
                // Positive pitch tilts the camera down, which is why Look negates its angle.
                player.transform.rotation = Quaternion.Euler(0, Number(words[++i]), 0);
                playerCam.localRotation = Quaternion.Euler(Number(words[++i]), 0, 0);
            }
            else if (w == "at") player.transform.position = new Vector3(Number(words[++i]), Number(words[++i]), Number(words[++i]));
            else if (w.StartsWith("x") && int.TryParse(w.Substring(1), out int n)) frames = n;
            else if (Enum.TryParse(w, out KeyCode key)) Host.keys.Add(key);
            else throw new FormatException("Not a key or command: " + w);
        }
        // Input takes up the keys and mouse only at the start of each Step, so changes made above
        // show in the first frame run.
        Host.Run(frames);
    }

    public string Status()
    {
        Vector4 covered = wall.surfaceAreaCoveredByColors;
        return $"frame {Time.frameCount} | brush {player.painterScript.brushColor} | hasBrush {player.hasBrush} | " +
            $"gauge {colorManager.equiptReserve.color} fill {colorManager.equiptReserve.centerFill:F2} | " +
            $"wall red {covered.x:F2} green {covered.y:F2} blue {covered.z:F2} filled {(wall.isFilledIn ? wall.fillColor.ToString() : "no")} | " +
            $"at {player.transform.position} | inventory {(inventory.inventoryOpen ? "open, selected " + SelectedItem() : "closed")}";
    }

    /// <summary>The held item in the element the selector is on, wrapped as InventoryUI places it.</summary>
    string SelectedItem()
    {
        // Wraps the index the same way InventoryUI.Update does: with two elements, -1 gives 1 and
        // 2 gives 0.
        int element = (int)Mathf.Repeat(inventory.selectedElement, inventory.itemUIElements.Count);
        Image icon = inventory.itemUIElements[element].GetComponent<ItemUI>().itemImage;
        return icon.enabled ? icon.sprite.name : "nothing";
    }

    /// <summary>The "look YAW PITCH" that points the player's camera at the target.</summary>
    public string Look(Component target)
    {
        Vector3 d = target.transform.position - playerCam.position;
        // Straight ahead along +z is yaw 0, and +x is 90. For the brush at (-2, 1.2, 4) seen from
        // the start camera at (0, 1.6, 0), d is (-2, -0.4, 4), which gives yaw -26.6.
        float yaw = Mathf.Atan2(d.x, d.z) * Mathf.Rad2Deg;
        // Negated so that a target below the eye gives a positive pitch; the brush's -0.4 drop
        // over 4.47 units gives 5.1.
        float pitch = -Mathf.Atan2(d.y, Mathf.Sqrt(d.x * d.x + d.z * d.z)) * Mathf.Rad2Deg;
        // Invariant culture writes a dot as the decimal point, which Number parses back, so the
        // output can be pasted into a Play line on any locale.
        return string.Format(CultureInfo.InvariantCulture, "look {0:F1} {1:F1}", yaw, pitch);
    }

    static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    /// <summary>
    /// SetParent with false keeps the local values, and the position is then set as local; with no
    /// parent, that is the world position.
    /// </summary>
    static GameObject Place(GameObject go, Vector3 localPosition, Transform parent = null)
    {
        go.transform.SetParent(parent, false);
        go.transform.localPosition = localPosition;
        return go;
    }

    static GameObject Ui(string name, Transform parent, params Type[] types) =>
        Place(new GameObject(name, types.Prepend(typeof(RectTransform)).ToArray()), Vector3.zero, parent);

    static GameObject Solid(string name, Vector3 position, Vector3 size, string tag = "Untagged")
    {
        GameObject go = Place(new GameObject(name, typeof(BoxCollider)), position);
        go.GetComponent<BoxCollider>().size = size;
        go.tag = tag;
        return go;
    }

    /// <summary>A fillable quad facing the player, with its collider and stored texture.</summary>
    public static PaintableObject Paintable(string name, Vector3 position, Vector3 scale)
    {
        GameObject go = Place(new GameObject(name, typeof(MeshFilter), typeof(MeshRenderer), typeof(BoxCollider)), position);
        go.layer = PaintLayer;
        go.transform.localScale = scale;
        // Local size 1 by 1 by 0.1, stretched by the scale, so the wall's collider is 2 by 1 by
        // 0.1.
        go.GetComponent<BoxCollider>().size = new Vector3(1, 1, 0.1f);
        go.GetComponent<MeshFilter>().sharedMesh = new Mesh
        {
            vertices = new[] { new Vector3(-0.5f, -0.5f, 0), new Vector3(0.5f, -0.5f, 0), new Vector3(-0.5f, 0.5f, 0), new Vector3(0.5f, 0.5f, 0) },
            triangles = new[] { 0, 2, 1, 2, 3, 1 },
            uv = new[] { new Vector2(0, 0), new Vector2(1, 0), new Vector2(0, 1), new Vector2(1, 1) }
        };
        PaintableObject paintable = go.AddComponent<PaintableObject>();
        paintable.storedTex = new CustomRenderTexture(256, 256) { name = name };
        // isFillable is set through Host.Set, which finds fields by reflection whether public or
        // not, as scene data would set it.
        Host.Set(paintable, "isFillable", true);
        return paintable;
    }

    static PaintReserveUI Gauge(BrushColors color, Transform canvas)
    {
        // The gauge sits inside a slot named after the colour, such as RedSlot; PaintUIManger's
        // arrays hold the slot, not the gauge.
        GameObject gauge = Ui(color + "Gauge", Ui(color + "Slot", canvas).transform);
        PaintReserveUI reserve = gauge.AddComponent<PaintReserveUI>();
        reserve.color = color;
        reserve.top = Ui("Top", gauge.transform, typeof(Image)).GetComponent<Image>();
        reserve.middle = Ui("Middle", gauge.transform, typeof(Image)).GetComponent<Image>();
        reserve.bottom = Ui("Bottom", gauge.transform, typeof(Image)).GetComponent<Image>();
        return reserve;
    }
}
