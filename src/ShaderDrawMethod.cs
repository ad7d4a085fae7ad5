/*
 * Paints into the render textures of PaintableObject components by rendering their meshes with a
 * brush material through an offscreen camera. PaintObjects casts a ray from a viewport point.
 * PaintCommand starts or continues a stroke, and SurfaceTransition adds an extra dab where the
 * stroke crosses onto another collider. DrawMethod finds nearby paintable objects and renders each
 * mesh into its stored texture. Stroke state lives in lastHit, lastNormal, lastCollider and the
 * material's _PrevPos; lastHit.w is set to 1 after each dab and to 0 by EndBrush or at the start
 * of a non-fill stroke.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class ShaderDrawMethod
{
    [SerializeField] Camera cam;
    [SerializeField,HideInInspector] Material mat;

    RaycastHit hit;
    Vector3 hitPoint;
    Vector4 lastHit;
    Vector3 lastNormal;
    Collider lastCollider;
    Mesh bakedMesh;


    public bool isDebuging;
    public bool fillTool;
    public LayerMask mask = 10;

    [SerializeField] float deadZone = .1f;
    /// <summary>
    /// Brush size sent to the shader; the overlap search in DrawMethod clamps it to 0.2.
    /// </summary>
    [SerializeField] float brushSize = .2f;

    /// <summary>
    /// Ray length for painting and clearing; the constructor sets the camera's far plane to twice
    /// this value.
    /// </summary>
    [Range(3, 20)]
    public float Range = 20;

    /// <summary>
    /// The camera renders only layer 8, clears to transparent, has MSAA off and is disabled, so it
    /// draws only on explicit Render calls; the BrushSize setter goes through Mat, so the material
    /// must exist first.
    /// </summary>
    public ShaderDrawMethod(Camera _camera)
    {
        if(mat == null)
        {
            Mat = new Material(Shader.Find("Unlit/PinUpByUv"));

            SetColor(brushColor);

            BrushSize = brushSize;

            Cam = _camera;
            Cam.cullingMask = (1 << 8);
            Cam.backgroundColor = Color.clear;
            Cam.clearFlags = CameraClearFlags.SolidColor;
            Cam.allowMSAA = false;
            Cam.nearClipPlane = 1;
            Cam.farClipPlane = Range * 2;
            Cam.enabled = false;

            mat.SetFloat("_BHardness", 0);
        }
    }

    public ShaderDrawMethod(){}

    public float DeadZone
    {
        get { return deadZone; }
        set { deadZone = value; }
    }

    public float BrushSize
    {
        get
        {
            return brushSize;
        }

        set
        {
            // The shader always gets a non-negative size, while the stored value keeps its sign.
            Mat.SetFloat("_BrushSize", Mathf.Abs(value));
            brushSize = value;
        }
    }

    public Material Mat
    {
        // Builds the material on first use when it is null, as after the parameterless
        // constructor; mat is assigned before SetColor and BrushSize read Mat again, which keeps
        // the getter from recursing.
        get
        {
            if (mat == null)
            {
                mat = new Material(Shader.Find("Unlit/PinUpByUv"));
                SetColor(brushColor);
                BrushSize = brushSize;
                // Sets hardness globally, whereas the constructor sets it on the material.
                Shader.SetGlobalFloat("_BHardness", 0);

            }
            return mat;
        }

        set
        {
            mat = value;
        }
    }

    public Camera Cam
    {
        get
        {
            // Forces the transparent solid-color clear back on if it was changed, so every Render
            // into a stored texture starts by clearing it.
            if (cam != null && cam.clearFlags != CameraClearFlags.SolidColor)
            {
                cam.backgroundColor = Color.clear;
                cam.clearFlags = CameraClearFlags.SolidColor;
            }
            return cam;
        }

        set
        {
            cam = value;
        }
    }

    /// <summary>
    /// Each brush color selects one RGBA channel: Black uses alpha alone and White_Clear is all
    /// zeros. Gamma-to-linear conversion leaves 0 and 1 unchanged.
    /// </summary>
    public static Dictionary<BrushColors, Color> colorMap = new Dictionary<BrushColors, Color> {
        { BrushColors.Red, new Color(1, 0, 0, 0) },
        { BrushColors.Green, new Color(0, 1, 0, 0) },
        { BrushColors.Blue, new Color(0, 0, 1, 0) },
        { BrushColors.Black, new Color(0, 0, 0, 1) },
        { BrushColors.White_Clear, new Color(0, 0, 0, 0) },
    };

    public BrushColors brushColor;

    public void SetColor(BrushColors _brushColor)
    {
        brushColor = _brushColor;
        // Throws KeyNotFoundException for a color missing from colorMap.
        Mat.SetColor("_PaintColor", colorMap[_brushColor].linear);
    }

    /// <param name="ViewPortPointDrawFrom">ViewportPoint to Draw From</param>
    /// <param name="_paintKey">Key to start the paint effect on</param>
    public bool PaintObjects(Vector3 ViewPortPointDrawFrom, KeyCode _paintKey)
    {
        // Passes true only on the frame the key goes down, which starts a new stroke.
        return PaintObjects(ViewPortPointDrawFrom, Range, Input.GetKeyDown(_paintKey));
    }


    public bool PaintObjects(Vector3 ViewPortPointDrawFrom)
    {
        // Never signals key-down, so it only continues from the current lastHit.
        return PaintObjects(ViewPortPointDrawFrom, Range, false);
    }

    public bool PaintObjects(Vector3 _ViewPortPointDrawFrom, float _range, bool _isKeyDown)
    {
        // Adds the near-clip distance to the viewport point's z. The ray stops at _range on layers
        // in mask and fills the shared hit.
        bool _hit = Physics.Raycast(Cam.ViewportPointToRay(_ViewPortPointDrawFrom + Cam.nearClipPlane * Vector3.forward), out hit, _range, mask);

        if (isDebuging && _hit)
            Debug.DrawLine(Cam.transform.position, hit.point, Color.blue, .1f);

        if (_hit)
        {
            // On a key-down frame whose hit is within the dead-zone distance of lastHit, nothing
            // is drawn and false is returned even though the ray hit.
            if (!IsPainting() && _isKeyDown)
                return false;
            PaintCommand(_isKeyDown);
        }
        else
        {
            // A miss clears lastCollider and the w flag, so the next hit gets no seam dab.
            EndBrush();
        }
        return _hit;
    }

    public bool IsPainting()
    {
        // lastHit converts to Vector3, dropping w. The threshold scales with frame time: deadZone
        // 0.1 at deltaTime 0.02 gives 0.002 units.
        return Vector3.Distance(lastHit, hit.point) > deadZone * Time.deltaTime;
    }

    public void ClearObjectTexture(Vector3 ViewPortPointDrawFrom)
    {
        // A Clear draw queues no mesh, so each nearby object's texture is only cleared.
        if (Physics.Raycast(Cam.ViewportPointToRay(ViewPortPointDrawFrom + Cam.nearClipPlane * Vector3.forward), out hit, Range, mask))
            DrawMethod(true);
    }


    /// <summary>
    /// Same as the bool overload, except it reads the key state itself.
    /// </summary>
    private void PaintCommand(KeyCode _paintKey)
    {
        hitPoint = hit.point;

        if (isDebuging)
            Debug.DrawRay(Cam.transform.position, Cam.transform.forward);

        if (Input.GetKeyDown(_paintKey))
        {
            lastHit = hitPoint;

            if (fillTool)
            {
                lastHit.w = 1;
                Mat.SetVector("_PrevPos", lastHit);
            }
            else
            {
                lastHit.w = 0;
                Mat.SetVector("_PrevPos", lastHit);
            }
        }

        SurfaceTransition();
        DrawMethod(false);

        FinalizeSample();
    }

    private void PaintCommand(bool _isKeyDown)
    {
        hitPoint = hit.point;

        if (isDebuging)
            Debug.DrawRay(Cam.transform.position, Cam.transform.forward);

        // A new stroke moves lastHit to the hit, with w 1 for the fill tool and 0 otherwise, and
        // sends it as _PrevPos before any draw.
        if (_isKeyDown)
        {
            lastHit = hitPoint;

            if (fillTool)
            {
                lastHit.w = 1;
                Mat.SetVector("_PrevPos", lastHit);
            }
            else
            {
                lastHit.w = 0;
                Mat.SetVector("_PrevPos", lastHit);
            }
        }

        // The seam dab must run first, because it reads the previous sample's lastHit, lastNormal
        // and lastCollider before DrawMethod and FinalizeSample replace them.
        SurfaceTransition();
        DrawMethod(false);

        FinalizeSample();
    }

    private Vector3 GetCamRayOrigin()
    {
        return Cam.transform.position + Cam.transform.forward * Cam.nearClipPlane;
    }

    void SurfaceTransition()
    {
        // Runs only mid-stroke (w not 0) after the ray has moved to another collider whose normal
        // is within about 84 degrees of the previous one (dot above 0.1).
        if (lastCollider != hit.collider && lastHit.w != 0 && Vector3.Dot(lastNormal, hit.normal) > 0.1f)
        {
            // The seam draw's FinalizeSample overwrites hitPoint, so the real hit is kept here.
            Vector3 realHitPoint = hitPoint;

            // Moves hit.point for a moment so that DrawMethod dabs at the estimated seam.
            hit.point = GetIntersectionPoint();

            DrawMethod(false);

            hit.point = realHitPoint;
        }
    }

    /// <summary>
    /// Stores the current sample as the reference for the next one.
    /// </summary>
    void FinalizeSample()
    {
        hitPoint = hit.point;
        lastNormal = hit.normal;
        lastCollider = hit.collider;
    }

    /// <summary>
    /// Estimates where the stroke crossed between the two surfaces. Each end moves along its own
    /// surface toward the other by 105% of the step, and t = dotA/(dotA+dotB) blends the two
    /// points. If the step lies in the previous plane, dotA is 0 and the result is lastHit plus
    /// 1.05 times the step, just past the current hit.
    /// </summary>
    Vector3 GetIntersectionPoint()
    {
        Vector3 dir = (hit.point - (Vector3)lastHit);

        float dotA = Vector3.Dot(lastNormal, dir.normalized);
        float dotB = Vector3.Dot(hit.normal, -dir.normalized);

        Vector3 offsetA = (Vector3.ProjectOnPlane(dir, lastNormal)) * 1.05f;
        Vector3 offsetB = (Vector3.ProjectOnPlane(-dir, hit.normal)) * 1.05f;

        Vector3 newHit = Vector3.Lerp(offsetA + (Vector3)lastHit, offsetB + hit.point, dotA / (dotA + dotB));

        if (isDebuging)
        {
            Debug.DrawRay(lastHit, offsetA, Color.red / 3, 10);
            Debug.DrawRay(lastHit, offsetB, Color.red / 3, 10);

            Debug.DrawLine(lastHit, newHit, Color.red, 10);
            Debug.DrawRay(lastHit, lastNormal, Color.black, 10);
            Debug.DrawRay(hit.point, hit.normal, Color.cyan, 10);
        }

        return newHit;
    }

    /// <summary>
    /// Ends the stroke by setting w to 0 and clearing the collider, then sends that state to the
    /// material.
    /// </summary>
    public void EndBrush()
    {
        lastCollider = null;
        lastHit.w = 0;
        Mat.SetVector("_PrevPos", lastHit);
    }

    void DrawMethod(bool Clear)
    {
        // The search radius never exceeds 0.2 units, whatever BrushSize is.
        Collider[] hits = Physics.OverlapSphere(hit.point, Mathf.Clamp(BrushSize, 0, .2f), mask);

        Mat.SetVector("_DrawPos", new Vector4(hit.point.x, hit.point.y, hit.point.z, 1));

        foreach (Collider _collider in hits)
        {
            PaintableObject _paintableObject = _collider.GetComponent<PaintableObject>();

            // Looks on the rigidbody's object when the collider sits on another object.
            if (_paintableObject == null && _collider.attachedRigidbody != null)
            {
                _paintableObject = _collider.attachedRigidbody.GetComponent<PaintableObject>();
            }

            if (_paintableObject == null)
            {
                continue;
            }

            // WriteToSurface runs for every paintable object found, including the ones skipped
            // just below.
            _paintableObject.WriteToSurface(BrushSize, hit.point, this, brushColor);

            // Skips the texture render when the object's flag matches the brush: red, green and
            // blue pair with their own colors, and white pairs with Black.
            if ((_paintableObject.red && brushColor == BrushColors.Red) || (_paintableObject.green && brushColor == BrushColors.Green) || (_paintableObject.blue && brushColor == BrushColors.Blue) || (_paintableObject.white && brushColor == BrushColors.Black))
                continue;


            RenderTexture _storedTex = _paintableObject.storedTex;
            Mesh mesh = GetMesh(_paintableObject.gameObject);

            if (mesh == null)
            {
                // A null mesh ends the whole call, which skips the remaining colliders and the
                // lastHit update below.
                return;
            }


            //Set The Render Texture ON Our Render Camera
            Cam.targetTexture = _storedTex;

            //Draw Current State of our Texture Paintable Object on Render Camera
            if (!Clear)
            {
                Mat.SetTexture("_MainTex", _storedTex);
                SetColor(brushColor);

                if (_paintableObject.textureMask != null)
                {
                    Mat.SetTexture("_MaskTexture", _paintableObject.textureMask);
                    Mat.SetColor("_MaskingColor", colorMap[_paintableObject.texMaskColor]);
                    Mat.EnableKeyword("_MASKING_ON");
                    // Queues the mesh on layer 1 for Cam only; Cam.Render below draws it into the
                    // stored texture, which the material also reads as _MainTex.
                    Graphics.DrawMesh(mesh, _paintableObject.transform.localToWorldMatrix, Mat, 1, Cam);
                }
                else
                {
                    Mat.DisableKeyword("_MASKING_ON");
                    Graphics.DrawMesh(mesh, _paintableObject.transform.localToWorldMatrix, Mat, 1, Cam);
                }
            }

            // The camera stays disabled, so this explicit call is the only render.
            Cam.Render();

            //Reset our Render Camera TargeTexture
            Cam.targetTexture = null;

            //Reset Texture Paintable Object Target Texture
            Mat.SetTexture("_MainTex", null);


        }


        if (!Clear)
        {
            // After a real dab w becomes 1, which marks the stroke as underway.
            lastHit = new Vector4(hit.point.x, hit.point.y, hit.point.z, 1);

            // With the fill tool, _PrevPos keeps the stroke's start point instead of following
            // each dab.
            if (!fillTool)
            {
                Mat.SetVector("_PrevPos", lastHit);
            }

            FinalizeSample();
        }
    }

    Mesh GetMesh(GameObject _gameObject)
    {
        Mesh mesh = null;

        MeshFilter filter = _gameObject.GetComponent<MeshFilter>();
        SkinnedMeshRenderer skinnedMesh = _gameObject.GetComponent<SkinnedMeshRenderer>();

        if (filter != null)
        {
            mesh = filter.sharedMesh;
        }
        else if (skinnedMesh != null)
        {
            // Bakes the current skinned pose into one mesh that every call reuses.
            if (bakedMesh == null)
                bakedMesh = new Mesh();
            mesh = bakedMesh;
            skinnedMesh.BakeMesh(mesh);
        }

        return mesh;
    }


    void ChangeDrawOptions()
    {
        // The fill tool is on while LeftShift is held and turns off on the release frame, if this
        // method is called on that frame.
        if (Input.GetKey(KeyCode.LeftShift))
        {
            fillTool = true;
        }
        else if (Input.GetKeyUp(KeyCode.LeftShift))
        {
            fillTool = false;
        }
    }
}
