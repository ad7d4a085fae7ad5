/*
 * Runs the first-person painter: it keeps a paint stock for each colour, reads the keys and mouse
 * each frame, and passes painting, colour swaps and pickups on to the painter, colour manager, UI
 * and reticle components. Stock amounts live in paintInventory and are reached only through the
 * clamped colour accessors. The ColorManager reserves mirror those amounts for display and are
 * refreshed after changes. Start must run before Update uses the references and before Push reads
 * the static player script. A coroutine samples a grounded position every two seconds so that
 * SetBackLoc can return the player there.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Player : MonoBehaviour {
    [Header("Statics")]
    public static Transform _player;
    public Transform player;
    public static Player _playerScript;
    public Transform playerCam;
    public Player playerScript;
    public UnityStandardAssets.Characters.FirstPerson.FirstPersonController firstPersonController;
    public ShaderDrawMethod painterScript;
    public ColorManager clrMngr;
    public PaintUIManger uiMan;
    public InventoryUI invUI;

    /// <summary>
    /// Handle of the coroutine started in Start; nothing in this class stops it.
    /// </summary>
    IEnumerator pastLocLoop;
    public Vector3 pastLocation;


    [Header("Control")]
    public KeyCode paintKey = KeyCode.Mouse0;
    public KeyCode clearKey = KeyCode.F;
    public KeyCode colorChangeKey = KeyCode.Space;
    public KeyCode pauseKey = KeyCode.Escape;

    [Header("Paint Settings")]
    public bool hasBrush;
    public bool hasInventory;
    [SerializeField] BrushColors initialBrushColor;
    /// <summary>
    /// Maximum distance of the sphere casts used to paint, pick up items and drain paint sources.
    /// </summary>
    [Range(3, 20)] public float range = 20;

    [SerializeField] float _startbrushSize = 0.2f;
    [SerializeField] float startDeadZone = 0.1f;

    /// <summary>
    /// Divided by 20 and multiplied by frame time in PaintInputLogic, so a value of 20 drains one
    /// unit per second while the paint key is held.
    /// </summary>
    [Range(0, 20)] public float drainRate = 20;

    /// <summary>
    /// Starts with only red, at 100; the other colours are added by the Has*Paint setters when they
    /// are picked up.
    /// </summary>
    Dictionary<BrushColors, float> paintInventory = new Dictionary<BrushColors, float>() {
        {BrushColors.Red, 100 }
    };

    /// <summary>
    /// While true, painting needs no stock and nothing is drained; OffInfinite turns it off.
    /// </summary>
    public bool hasInfinitePaint = true;

    /// <summary>
    /// x is the floor and y the ceiling used to clamp the matching colour; AddMoreToReserve raises
    /// y by 100 for each upgrade.
    /// </summary>
    public Vector2 blueMinMax;
    public Vector2 greenMinMax;
    public Vector2 redMinMax;
    public Vector2 blackMinMax;
    public Vector2 whiteMinMax;

    public float blueHiddenReserve;
    public float greenHiddenReserve;
    public float redHiddenReserve;
    public Vector2 hiddenReserveRange;

    [Header("Push Settings")]

    [Range(0.3f, 3)] public float pushRange = 2;
    [Range(100, 300)] public float pushForce = 300;

    [Header("Visuals")]
    public Transform particleEffect;
    public Material particleMat;

    #region PAINT_WORKING_VARS
    /// <summary>
    /// Setting goes through the painter's SetColor, while PickUpNewPaint writes
    /// painterScript.brushColor directly.
    /// </summary>
    public BrushColors BrushColor {
        get { return painterScript.brushColor; }
        set {
            painterScript.SetColor(value);
        }
    }
    public float BrushSize {
        get { return painterScript.BrushSize; }
        // A negative size is stored as its absolute value.
        set { painterScript.BrushSize = Mathf.Abs(value); }
    }
    public float DeadZone {
        get { return painterScript.DeadZone; }
        set { painterScript.DeadZone = value; }
    }

    /// <summary>
    /// The colour accessors read 0 when the colour is missing or at 0.1 or below. Writes are
    /// ignored when the colour is missing and are otherwise clamped to that colour's min/max range.
    /// </summary>
    float red {
        get { return HasRedPaint ? paintInventory[BrushColors.Red] : 0; }
        set { if (paintInventory.ContainsKey(BrushColors.Red)) paintInventory[BrushColors.Red] = Mathf.Clamp(value, redMinMax.x, redMinMax.y); }
    }
    float green {
        get { return HasGreenPaint ? paintInventory[BrushColors.Green] : 0; }
        set { if (paintInventory.ContainsKey(BrushColors.Green)) paintInventory[BrushColors.Green] = Mathf.Clamp(value, greenMinMax.x, greenMinMax.y); }
    }
    float blue {
        get { return HasBluePaint ? paintInventory[BrushColors.Blue] : 0; }
        set { if (paintInventory.ContainsKey(BrushColors.Blue)) paintInventory[BrushColors.Blue] = Mathf.Clamp(value, blueMinMax.x, blueMinMax.y); }
    }
    float white {
        get { return HasWhitePaint ? paintInventory[BrushColors.White_Clear] : 0; }
        set { if (paintInventory.ContainsKey(BrushColors.White_Clear)) paintInventory[BrushColors.White_Clear] = Mathf.Clamp(value, whiteMinMax.x, whiteMinMax.y); }
    }
    float black {
        get { return HasBlackPaint ? paintInventory[BrushColors.Black] : 0; }
        set { if (paintInventory.ContainsKey(BrushColors.Black)) paintInventory[BrushColors.Black] = Mathf.Clamp(value, blackMinMax.x, blackMinMax.y); }
    }

    /// <summary>
    /// Reads true only when the colour is present and above 0.1. Setting it to true adds the colour
    /// at 100 if it is missing and leaves an existing amount unchanged. Setting it to false removes
    /// the entry, so later writes through the colour accessor are ignored until the colour is added
    /// again.
    /// </summary>
    bool HasRedPaint {
        get { return paintInventory.ContainsKey(BrushColors.Red) ? paintInventory[BrushColors.Red] > 0.1f : false; }
        set {
            if (value && !paintInventory.ContainsKey(BrushColors.Red))
                paintInventory.Add(BrushColors.Red, 100);
            else if (value == false && paintInventory.ContainsKey(BrushColors.Red))
                paintInventory.Remove(BrushColors.Red);
        }
    }
    bool HasGreenPaint {
        get { return paintInventory.ContainsKey(BrushColors.Green) ? paintInventory[BrushColors.Green] > 0.1f : false; }
        set {
            if (value && !paintInventory.ContainsKey(BrushColors.Green))
                paintInventory.Add(BrushColors.Green, 100);
            else if (value == false && paintInventory.ContainsKey(BrushColors.Green))
                paintInventory.Remove(BrushColors.Green);
        }
    }
    bool HasBluePaint {
        get { return paintInventory.ContainsKey(BrushColors.Blue) ? paintInventory[BrushColors.Blue] > 0.1f : false; }
        set {
            if (value && !paintInventory.ContainsKey(BrushColors.Blue))
                paintInventory.Add(BrushColors.Blue, 100);
            else if (value == false && paintInventory.ContainsKey(BrushColors.Blue))
                paintInventory.Remove(BrushColors.Blue);
        }
    }
    bool HasWhitePaint {
        get { return paintInventory.ContainsKey(BrushColors.White_Clear) ? paintInventory[BrushColors.White_Clear] > 0.1f : false; }
        set {
            if (value && !paintInventory.ContainsKey(BrushColors.White_Clear))
                paintInventory.Add(BrushColors.White_Clear, 100);
            else if (value == false && paintInventory.ContainsKey(BrushColors.White_Clear))
                paintInventory.Remove(BrushColors.White_Clear);
        }
    }
    bool HasBlackPaint {
        get { return paintInventory.ContainsKey(BrushColors.Black) ? paintInventory[BrushColors.Black] > 0.1f : false; }
        set {
            if (value && !paintInventory.ContainsKey(BrushColors.Black))
                paintInventory.Add(BrushColors.Black, 100);
            else if (value == false && paintInventory.ContainsKey(BrushColors.Black))
                paintInventory.Remove(BrushColors.Black);
        }
    }

    /// <summary>
    /// Copies the serialized start values into the painter and publishes the statics. It then
    /// grants one red upgrade: the reserve widens, the red ceiling rises by 100, and red rises by
    /// 100, clamped to that new ceiling.
    /// </summary>
    void Start() {
        BrushSize = _startbrushSize;
        DeadZone = startDeadZone;
        
        BrushColor = initialBrushColor;
        _player = player;
        _playerScript = playerScript;
        firstPersonController = GetComponent<UnityStandardAssets.Characters.FirstPerson.FirstPersonController>();

        // Same steps as the red case of AddMoreToReserve.
        clrMngr.reserves[0].size++;
        clrMngr.reserves[0].UpdatePaintReserve();
        redMinMax.y += 100;
        red += 100;

        pastLocLoop = recordLastLocation();
        StartCoroutine(pastLocLoop);
        
    }

    /// <summary>
    /// Each frame runs in this order: debug pickup keys, the paint cast and particle, the
    /// brush-only actions (pickups, draining sources, colour swap, painting), the cursor toggle,
    /// then the inventory UI.
    /// </summary>
    public void Update() {
        Debug.Log("Red Paint:" + paintInventory[BrushColors.Red]);
        if (HasGreenPaint)
            Debug.Log("Green Paint:" + paintInventory[BrushColors.Green]);
        if(HasBluePaint)
            Debug.Log("Blue Paint:" + paintInventory[BrushColors.Blue]);
        // Keys 1 and 2 grant green or blue: the colour is added at 100, then PickUpNewPaint adds
        // one upgrade. Keys 3 to 5 add an upgrade to red, green or blue.
        if (Input.GetKeyDown(KeyCode.Alpha1)) {
            HasGreenPaint = true;
            PickUpNewPaint(BrushColors.Green);
        }
        if (Input.GetKeyDown(KeyCode.Alpha2)) {
            HasBluePaint = true;
            PickUpNewPaint(BrushColors.Blue);
        }
        if (Input.GetKeyDown(KeyCode.Alpha3)) {
            AddMoreToReserve(BrushColors.Red);
        }
        if (Input.GetKeyDown(KeyCode.Alpha4)) {
            AddMoreToReserve(BrushColors.Green);
        }
        if (Input.GetKeyDown(KeyCode.Alpha5)) {
            AddMoreToReserve(BrushColors.Blue);
        }

        #region PAINTSOURCE_ADDING
        if (Input.GetKey(paintKey)) {
            RaycastHit hit;
            // Sphere cast from the camera, using the brush size as radius, out to range; a miss or
            // a released key hides the particle.
            if(Physics.SphereCast(playerCam.transform.position, painterScript.BrushSize, playerCam.transform.forward, out hit, range)) {
                // With finite paint and stock left, the equipped reserve's amount is copied from
                // the stock of the current brush colour before the fill is recalculated.
                if (clrMngr.equiptReserve.paintAmount > 0 && !hasInfinitePaint) {
                    clrMngr.equiptReserve.paintAmount = paintInventory[painterScript.brushColor];
                    clrMngr.equiptReserve.calcFill();
                }
                clrMngr.equiptReserve.UpdatePaintReserve();
                // Hitting an object tagged Brush while holding the paint key hands over the brush,
                // switches the reticle UI and asks LevelManager for position 1.
                if(hit.transform.tag == "Brush") {
                    clrMngr.transform.GetComponent<ReticleManager>().ActivateBrushUI();
                    clrMngr.transform.GetComponent<LevelManager>().SetPlayerPosition(1);
                    PickUpBrush();
                }
                if(hasBrush) {
                    particleEffect.transform.position = hit.point;
                    // Turns the particle so its forward axis points along the surface normal at
                    // the hit.
                    particleEffect.transform.rotation = Quaternion.FromToRotation(Vector3.forward, hit.normal);
                    particleEffect.gameObject.SetActive(true);
                    particleMat.color = ColorPallet.GetColor(painterScript.brushColor);
                }

            } else {
                particleEffect.gameObject.SetActive(false);
            }
        } else {
            particleEffect.gameObject.SetActive(false);
        }
        #endregion

        #region PAINT_UPDATING_INVENTORY(for testing)
        if (hasBrush) {
            if (Input.GetKeyDown(KeyCode.Mouse1)) {
                if (Physics.SphereCast(playerCam.transform.position, painterScript.BrushSize, playerCam.transform.forward, out RaycastHit ray, range)) {
                    Debug.Log(ray.transform.name);
                    // Green and Blue tags unlock a colour, and the Upgrade tags add 100 capacity;
                    // each pickup that is used is destroyed. A single tag matches at most one
                    // branch.
                    if(ray.transform.tag == "Green") {
                        HasGreenPaint = true;
                        PickUpNewPaint(BrushColors.Green);
                        Destroy(ray.transform.gameObject);
                    }
                    else if(ray.transform.tag == "Blue") {
                        HasBluePaint = true;
                        PickUpNewPaint(BrushColors.Blue);
                        Destroy(ray.transform.gameObject);
                    }
                    if (ray.transform.tag == "RedUpgrade") {
                        AddMoreToReserve(BrushColors.Red);
                        Destroy(ray.transform.gameObject);
                    }
                    else if (ray.transform.tag == "GreenUpgrade") {
                        AddMoreToReserve(BrushColors.Green);
                        Destroy(ray.transform.gameObject);
                    }
                    else if (ray.transform.tag == "BlueUpgrade") {
                        AddMoreToReserve(BrushColors.Blue);
                        Destroy(ray.transform.gameObject);
                    }
                }
            }

            if (Input.GetKey(KeyCode.Mouse1)) {
                // While the right button is held, the UI is synced from the stock every frame,
                // then any PaintSource under the cast is drained by an amount scaled to frame
                // time.
                clrMngr.equiptReserve.paintAmount = paintInventory[painterScript.brushColor];
                clrMngr.transform.GetComponent<ReticleManager>().UpdateRet();
                clrMngr.equiptReserve.calcFill();
                clrMngr.equiptReserve.UpdatePaintReserve();
                if (Physics.SphereCast(playerCam.transform.position, painterScript.BrushSize, playerCam.transform.forward, out RaycastHit hit, range)) {
                    PaintSource paintSource = hit.collider.gameObject.GetComponent<PaintSource>();
                    if (paintSource != null) {
                        PickUpPaintResource(paintSource);
                    }
                }
            }
            #endregion

            #region COLOR_SWAP
            if (Input.GetKeyDown(colorChangeKey)) {
                // canSwitchPaint gates the cycle. The UI index and the brush colour both advance
                // by one and wrap with Mathf.Repeat; with three colours, for example, index 2
                // becomes 0.
                if (uiMan.canSwitchPaint) {
                    uiMan.amount = 0;
                    uiMan.NextColor(uiMan.colorInt);
                    uiMan.colorInt = (int) Mathf.Repeat(uiMan.colorInt+1, uiMan.numberOfColors);
                    ColorManager.colorInt = uiMan.colorInt;
                    ReticleManager.SetColor(ColorPallet.ColorOptions[uiMan.colorInt]);
                    BrushColor = (BrushColors) Mathf.Repeat((int)BrushColor + 1, uiMan.numberOfColors);
                    painterScript.SetColor(BrushColor);
                }

                // Only red, green and blue have reserves here. Other colours leave the equipped
                // reserve unchanged.
                switch (BrushColor) {
                    case BrushColors.Red:
                    clrMngr.currentPaintColor =  ColorPallet.GetColor(BrushColor);
                    // Here the reserves are indexed by the brush colour's enum value, while
                    // AddMoreToReserve uses fixed indices 0 to 2 for red, green and blue. Only the
                    // red case refreshes the reserve display here.
                    clrMngr.equiptReserve = clrMngr.reserves[(int)BrushColor];
                    clrMngr.equiptReserve.UpdatePaintReserve();
                    ReticleManager.SetColor(clrMngr.currentPaintColor);
                        break;
                    case BrushColors.Green:
                    clrMngr.currentPaintColor = ColorPallet.GetColor(BrushColor);
                    clrMngr.equiptReserve = clrMngr.reserves[(int)BrushColor];
                    ReticleManager.SetColor(clrMngr.currentPaintColor);
                        break;
                    case BrushColors.Blue:
                    clrMngr.currentPaintColor = ColorPallet.GetColor(BrushColor);
                    clrMngr.equiptReserve = clrMngr.reserves[(int)BrushColor];
                    ReticleManager.SetColor(clrMngr.currentPaintColor);
                        break;
                }
            }
            #endregion
            // Painting and clearing run only once the brush has been picked up.
            PaintInputLogic();
        }

        // Pressing left Alt stops the reticle following the mouse and toggles the cursor. From the
        // next frame the key is held, the controller is disabled. On the first frame after
        // release, the controller is enabled again and the cursor is toggled back.
        if (Input.GetKeyDown(KeyCode.LeftAlt)) {
            ReticleManager._followMouse = false;
            ReticleManager.ToggleCursor();
        }
        else if(Input.GetKey(KeyCode.LeftAlt)) {
            firstPersonController.enabled = false;
        }
        else if(firstPersonController.enabled == false) {
            firstPersonController.enabled = true;
            ReticleManager._followMouse = true;
            ReticleManager.ToggleCursor();
        }

        if(hasInventory) {
            // E toggles the inventory. Closing it recentres each item and the selector on screen,
            // hides the root and stops every coroutine listed in invUI.enumers. The list is then
            // replaced with an empty one, so the stopped handles are not stopped again.
            if (Input.GetKeyDown(KeyCode.E)) {
                if(invUI.inventoryOpen) {
                    invUI.inventoryOpen = false;
                    foreach(GameObject element in invUI.itemUIElements) {
                        element.transform.GetComponent<RectTransform>().position = new Vector3(Screen.width / 2, Screen.height/2, 0);
                    }
                    invUI.selector.transform.GetComponent<RectTransform>().position = new Vector3(Screen.width/2, Screen.height/2, 0);
                    invUI.invenRoot.SetActive(false);
                    foreach (IEnumerator enumer in invUI.enumers) {
                        StopCoroutine(enumer);
                    }
                    invUI.enumers = new List<IEnumerator>();
                } else {
                    invUI.inventoryOpen = true;
                    invUI.invenRoot.SetActive(true);
                    invUI.PlaceThem();
                    invUI.FillOutUI();
                }
            }
            if (Input.GetKeyDown(KeyCode.Q)) {
                // Advances the selection index by one; no wrap is applied here.
                invUI.selectedElement++;
            }
        }
    }

    public void PickUpBrush() {
        hasBrush = true;
    }

    /// <summary>
    /// Only green and blue are handled, and any other colour does nothing. For those two, the brush
    /// switches to the new colour, the matching reserve is equipped, the reticle and UI are
    /// updated, and one capacity upgrade is added.
    /// </summary>
    public void PickUpNewPaint(BrushColors color) {
        if (color == BrushColors.Green) {
            painterScript.brushColor = BrushColors.Green;
            clrMngr.equiptReserve = clrMngr.reserves[(int)painterScript.brushColor];
            ReticleManager.SetColor(ColorPallet.GetColor(painterScript.brushColor));
            uiMan.PickUpGreen();
            AddMoreToReserve(BrushColors.Green);
        }
        else if (color == BrushColors.Blue) {
            painterScript.brushColor = BrushColors.Blue;
            clrMngr.equiptReserve = clrMngr.reserves[(int)painterScript.brushColor];
            ReticleManager.SetColor(ColorPallet.GetColor(painterScript.brushColor));
            uiMan.PickUpBlue();
            AddMoreToReserve(BrushColors.Blue);
        }
    }

    /// <summary>
    /// Moves up to 10 units per second from the source into the matching colour. The source is
    /// debited by what the stock actually gained after clamping. With red at 95, a ceiling of 100
    /// and 0.2 offered, red becomes 95.2 and the source loses 0.2; at the ceiling, both the gain
    /// and the debit are 0. Colours other than red, green and blue transfer nothing.
    /// </summary>
    public void PickUpPaintResource(PaintSource paintSource) {
        BrushColors brushColor = paintSource.paintColor;
        float amountTransferred = 0;
        // Sources without a limit give the full rate whatever their reserve.
        if(paintSource.PaintReserve > 0 || !paintSource.limitedPaint)
            amountTransferred = paintSource.limitedPaint ? Mathf.Min(10 * Time.deltaTime, paintSource.PaintReserve) : 10 * Time.deltaTime;
        if (brushColor == BrushColors.Red) {
            clrMngr.reserves[0].UpdatePaintReserve();
            // The getter reads 0 at or below 0.1, so a tiny stock counts as empty before the
            // amount is added.
            float lastRed = red;
            red += amountTransferred;
            // Old minus new is the negative of the gain, so adding it to the source lowers its
            // reserve.
            lastRed = lastRed - red;
            paintSource.PaintReserve += lastRed;
        }
        else if (brushColor == BrushColors.Green) {
            clrMngr.reserves[1].UpdatePaintReserve();
            float lastGreen = green;
            green += amountTransferred;
            lastGreen = lastGreen - green;
            paintSource.PaintReserve += lastGreen;
        }
        else if (brushColor == BrushColors.Blue) {
            clrMngr.reserves[2].UpdatePaintReserve();
            float lastBlue = blue;
            blue += amountTransferred;
            lastBlue = lastBlue - blue;
            paintSource.PaintReserve += lastBlue;
        }
    }
    /// <summary>
    /// Each upgrade widens the colour manager's reserve by one step, raises the colour's ceiling by
    /// 100 and adds 100, so a full stock stays full. White and black touch reserves 3 and 4 only
    /// when the array is long enough, and their stock write is ignored unless the colour is already
    /// present.
    /// </summary>
    public void AddMoreToReserve(BrushColors color) {
        switch(color) {
            case BrushColors.Red:
                clrMngr.reserves[0].size++;
                clrMngr.reserves[0].UpdatePaintReserve();
                redMinMax.y += 100;
                red += 100;
                break;
            case BrushColors.Green:
                clrMngr.reserves[1].size++;
                clrMngr.reserves[1].UpdatePaintReserve();
                greenMinMax.y += 100;
                green += 100;
                break;
            case BrushColors.Blue:
                clrMngr.reserves[2].size++;
                clrMngr.reserves[2].UpdatePaintReserve();
                blueMinMax.y += 100;
                blue += 100;
                break;
            case BrushColors.White_Clear:
                if(clrMngr.reserves.Length > 3) {
                    clrMngr.reserves[3].size++;
                    clrMngr.reserves[3].UpdatePaintReserve();
                }
                whiteMinMax.y += 100;
                white += 100;
                break;
            case BrushColors.Black:
                if (clrMngr.reserves.Length > 4) {
                    clrMngr.reserves[4].size++;
                    clrMngr.reserves[4].UpdatePaintReserve();
                }
                blackMinMax.y += 100;
                black += 100;
                break;
        }
    }

    #endregion

    #region PAINTING METHODS
    /// <summary>
    /// Holding the paint key paints at the reticle's screen position when the current colour is
    /// red, green or blue with more than 0.1 in stock, or when paint is infinite. Without infinite
    /// paint, the current colour drains by deltaTime/20*drainRate while the key is held; for
    /// example, 1/60 s at rate 20 removes about 0.017, and the clamp stops it at the colour's
    /// floor. The clear key works only while the paint key is up, and releasing the paint key ends
    /// the stroke.
    /// </summary>
    void PaintInputLogic() {
        if (Input.GetKey(paintKey)) {
            if (((BrushColor == BrushColors.Red && red > 0) || (BrushColor == BrushColors.Green && green > 0) ||
                (BrushColor == BrushColors.Blue && blue > 0) || hasInfinitePaint)) {
                painterScript.PaintObjects(ReticleManager.GetRectScreenPos(new Vector2(Camera.main.pixelWidth, Camera.main.pixelHeight)), paintKey);
            }
            if (!hasInfinitePaint) {
                switch (BrushColor) {
                    case BrushColors.Red:
                        red -= (Time.deltaTime / 20) * drainRate;
                        break;
                    case BrushColors.Green:
                        green -= (Time.deltaTime / 20) * drainRate;
                        break;
                    case BrushColors.Blue:
                        blue -= (Time.deltaTime / 20) * drainRate;
                        break;
                    case BrushColors.White_Clear:
                        white -= (Time.deltaTime / 20) * drainRate;
                        break;
                    case BrushColors.Black:
                        black -= (Time.deltaTime / 20) * drainRate;
                        break;
                }
            }
        }
        else if (Input.GetKey(clearKey)) {
            painterScript.ClearObjectTexture(ReticleManager.GetRectScreenPos(new Vector2(Camera.main.pixelWidth, Camera.main.pixelHeight)));
        }

        if (Input.GetKeyUp(paintKey)) {
            painterScript.EndBrush();
        }
    }

    public void OffInfinite() {
        hasInfinitePaint = false;
    }
    #endregion

    /// <summary>
    /// Every two seconds, stores the position if the CharacterController is grounded; until the
    /// first grounded sample, pastLocation keeps its default value.
    /// </summary>
    public IEnumerator recordLastLocation() {
        while(true) {
            CharacterController controller = this.GetComponent<CharacterController>();
            if(controller.isGrounded) {
                pastLocation = transform.position;
            }
            yield return new WaitForSeconds(2);
        }
    }

    /// <summary>
    /// Moves the player to the last grounded sample; SendBackPlayer calls this when the player
    /// enters its trigger.
    /// </summary>
    public void SetBackLoc() {
        transform.position = pastLocation;
    }
}
