/*
 * Turns a mesh into a paintable surface backed by a CustomRenderTexture. Start picks a material by
 * mode (fill, mask or plain), fills the renderer's property block and, when blurring, shows a
 * blurred copy that WriteToSurface refreshes on each hit. For fillable objects each hit adds an
 * estimated fraction of the world-space surface area to a per-colour tally; once one colour passes
 * fillMinValue the texture is reset to that colour and the fill spreads through FillNeighbors.
 * Sibling PaintBehaviour components are reached through reflection-based events, and the texture
 * can be saved as a PNG on destroy.
 */
using UnityEngine;
using System.Linq;
using System.IO;
using System;
using System.Reflection;
using System.Collections.Generic;

[ExecuteInEditMode]
public class PaintableObject : MonoBehaviour
{
    #region Serialized Data
    public UniqueObject objectInfo;

    /// <summary>
    /// The painted surface itself; the blur copy, fills, saving and loading all read from or reset
    /// this texture.
    /// </summary>
    [Space(5)]
    public CustomRenderTexture storedTex;
    /// <summary>
    /// Texture bound as _MainTex: a separate blurred copy when shouldBlur is set, otherwise the
    /// same object as storedTex.
    /// </summary>
    public RenderTexture blurTex;

    public Texture2D saveTexture;

    private const float PIXELS_PER_LENGTH = 100f;
    public float pixelsPerLengthOveride = 100f;
    public bool overridePixelDensity = false;

    [SerializeField, HideInInspector]
    private Renderer meshRend;
    /// <summary>
    /// One property block is reused by InitializeMaterial, ViewSaveTexture and UpdateFillAmount, so
    /// values set by one stay on the renderer for the others.
    /// </summary>
    [SerializeField]
    private MaterialPropertyBlock block;
    /// <summary>
    /// A set flag blocks that colour: CanPaintThisColor returns false for it and WriteToSurface
    /// ignores it when tallying coverage.
    /// </summary>
    [Header("Color's to Block")]
    public bool red;
    public bool green;
    public bool blue;
    public bool white;
    public bool black;
    /// <summary>
    /// Used only when isFillable is false, in which case InitializeMaterial switches to the mask
    /// material if textureMask is set.
    /// </summary>
    [Header("Color To Mask")]
    public BrushColors texMaskColor;
    public Texture textureMask;
    [Header("Fill Settings")]
    [SerializeField]
    private bool isFillable = false;
    /// <summary>
    /// Fraction of surface area, 0 to 1, that one colour must exceed to fill the object; fill
    /// checks start once the tally vector's length passes half of it.
    /// </summary>
    public float fillMinValue = .8f;
    public bool isFilledIn;
    public bool shouldStartFilled = false;
    public BrushColors initialFillColor;
    /// <summary>
    /// Coverage fractions per colour: x red, y green, z blue, w black; painting white subtracts
    /// from all four.
    /// </summary>
    public Vector4 surfaceAreaCoveredByColors;
    /// <summary>
    /// Objects filled along with this one; a fill also spreads through their own neighbour lists.
    /// </summary>
    public List<PaintableObject> FillNeighbors = new List<PaintableObject>();
    [HideInInspector]
    public BrushColors fillColor = BrushColors.White_Clear;
    public UnityEngine.Events.UnityEvent OnFilledInRed;
    public UnityEngine.Events.UnityEvent OnFilledInGreen;
    public UnityEngine.Events.UnityEvent OnFilledInBlue;
    public UnityEngine.Events.UnityEvent OnFilledInBlack;
    #endregion
    #region Serialized/NonSerialized
    /// <summary>
    /// Cached world-space area; 0 means not yet computed, so SurfaceArea computes it on first read.
    /// </summary>
    private float surfaceArea = 0f;
    private bool isFilling;
    [SerializeField, HideInInspector]
    private MeshFilter meshFilter;
    #endregion

    #region Fields
    public List<string> resourceStrings = new List<string>();
    public bool shouldBlur = true;
    public bool saveBetweenScenes = false;
    /// <summary>
    /// SaveBetweenScenes is true only when both this static flag and the instance field are set;
    /// LoadSave checks the instance field alone.
    /// </summary>
    private static bool saveBetweenScenesGlobal = false;
    #endregion

    #region Painter
    public class TextureWriter
    {
        public static void WriteTexture(byte[] bytes, string path)
        {
            File.WriteAllBytes(path, bytes);
        }
    }

    /// <summary>
    /// Static, so every PaintableObject shares one blur material whose _BlurSize comes from the
    /// storedTex of the first instance that reads BlurMaterial; a 512-pixel-wide texture gives an
    /// offset of 1.5/512 ≈ 0.0029 in UV.
    /// </summary>
    private static Material blurMaterial;

    /// <summary>
    /// Per painter, the frame and position of its last counted hit, which lets WriteToSurface treat
    /// hits on consecutive frames as one stroke.
    /// </summary>
    Dictionary<ShaderDrawMethod, Painters> paintersRegistry = new Dictionary<ShaderDrawMethod, Painters>();
    struct Painters
    {
        public Vector3 lastHitPosition;
        public int lastFrameHit;
    }
    #endregion

    #region Properties
    public Renderer MeshRend
    {
        get
        {
            if (meshRend == null)
            {
                meshRend = GetComponent<Renderer>();
            }
            return meshRend;
        }

        set
        {
            meshRend = value;
        }
    }
    private bool IsSkinnedMesh { get { return MeshRend == null ? false : MeshRend.GetType() == typeof(SkinnedMeshRenderer); } }

    public float SurfaceArea
    {
        get
        {
            // A mesh whose area really is 0 stays at the sentinel and is recomputed on every read.
            if (surfaceArea == 0)
                surfaceArea = Area(GetMesh());

            return surfaceArea;
        }
        set { surfaceArea = value; }
    }

    /// <summary>
    /// Sorts the list in place before joining, so the name does not depend on insertion order;
    /// Overlay then Mask gives "PaintMaskOverlay".
    /// </summary>
    public string ResourceString
    {
        get
        {
            resourceStrings.Sort();
            return "Paint" + new string(resourceStrings.SelectMany(s => s.ToCharArray()).ToArray());
        }
    }

    public MeshFilter MeshFilter
    {
        get
        {
            if(meshFilter == null)
            {
                meshFilter = GetComponent<MeshFilter>();
            }
            return meshFilter;
        }

        set
        {
            meshFilter = value;
        }
    }

    public bool SaveBetweenScenes
    {
        get
        {
            return saveBetweenScenesGlobal ? saveBetweenScenes : false;
        }
        set
        {
            saveBetweenScenes = value;
        }
    }

    public Material BlurMaterial
    {
        get
        {
            if (blurMaterial == null)
            {
                blurMaterial = new Material(Shader.Find("Hidden/Blur"));
                blurMaterial.SetVector("_BlurSize", new Vector2(storedTex.texelSize.x * 1.5f, storedTex.texelSize.y * 1.5f));
            }
            return blurMaterial;
        }

        set
        {
            blurMaterial = value;
        }
    }

    private string savePath
    {
        get
        {
            return Application.persistentDataPath + "/" + storedTex.name + ".png";
        }
    }
    #endregion

    /// <summary>
    /// Outside play mode the blur texture is destroyed on enable, so a later play-mode Start finds
    /// blurTex null and makes its own.
    /// </summary>
    public void OnEnable()
    {
        if (!Application.isPlaying)
            DestroyImmediate(blurTex);
    }

    /// <summary>
    /// Play mode sets up blurTex before InitializeMaterial, which binds it as _MainTex and blits
    /// into it.
    /// </summary>
    public void Start()
    {
        if (Application.isPlaying)
        {
            if (blurTex == null && storedTex != null)
            {
                if (shouldBlur)
                {
                    blurTex = new RenderTexture(storedTex);
                    // This copy is shown as the main texture, so it keeps its contents after each
                    // blit; with blurring off, the same stored texture is shown directly.
                    blurTex.memorylessMode = RenderTextureMemoryless.None;
                }
                else
                {
                    blurTex = storedTex;
                }
            }
        }

        // InitializeMaterial may load a saved image; when saving is off, the texture is reset
        // afterwards to a faint colour instead.
        if (storedTex != null)
        {
            InitializeMaterial();
            if (!SaveBetweenScenes)
            {
                storedTex.initializationTexture = null;
                // Every channel is 0.05 before .linear converts the RGB part; alpha stays 0.05.
                storedTex.initializationColor = (Color.white * .05f).linear;
                storedTex.initializationSource = CustomRenderTextureInitializationSource.TextureAndColor;
                storedTex.Initialize();
            }

            if (shouldStartFilled)
            {
                FillObject(initialFillColor);
            }
        }
        else if (Application.isPlaying)
        {
            // With no stored texture the component disables itself and, if a blur texture was
            // assigned, only binds it as _MainTex.
            this.enabled = false;
            MaterialPropertyBlock block = new MaterialPropertyBlock();
            if (shouldBlur && blurTex != null)
            {
                MeshRend.GetPropertyBlock(block);
                block.SetTexture("_MainTex", blurTex);
                MeshRend.SetPropertyBlock(block);
            }
        }
    }
    public void ViewSaveTexture()
    {
        LoadSave();

        if (block == null)
        {
            block = new MaterialPropertyBlock();
            MeshRend.GetPropertyBlock(block);
        }

        if (storedTex != null)
        {
            block.SetTexture("_MainTex", storedTex);
        }

        MeshRend.SetPropertyBlock(block);
    }

    private void LoadSave()
    {
        if (!saveBetweenScenes)
            return;

        // LoadImage resizes the texture to the image's size, so these dimensions only matter until
        // a file loads.
        saveTexture = new Texture2D(storedTex.width, storedTex.height);

        if (File.Exists(savePath))
        {
            // A file that fails to decode clears saveTexture and leaves storedTex untouched.
            if (!saveTexture.LoadImage(File.ReadAllBytes(savePath)))
            {
                saveTexture = null;
            }
            else
            {
                storedTex.initializationTexture = saveTexture;
                // White is combined with the image in TextureAndColor mode, keeping the saved
                // colours.
                storedTex.initializationColor = Color.white;
                storedTex.initializationSource = CustomRenderTextureInitializationSource.TextureAndColor;
                storedTex.Initialize();
            }
        }
    }

    void InitializeMaterial()
    {
        MeshRend = GetComponent<Renderer>();
        storedTex.initializationSource = CustomRenderTextureInitializationSource.TextureAndColor;
        // LoadSave may already initialize from the file; the next two lines initialize again,
        // using saveTexture only when SaveBetweenScenes holds.
        LoadSave();
        storedTex.initializationTexture = SaveBetweenScenes ? saveTexture : null;
        storedTex.Initialize();

        if (MeshRend != null)
        {
            if (block == null)
            {
                block = new MaterialPropertyBlock();
                MeshRend.GetPropertyBlock(block);
            }

            if (blurTex != null)
            {
                block.SetTexture("_MainTex", blurTex);
            }

            // Material precedence is fill, then mask, then plain; each swaps the renderer's shared
            // material.
            if (isFillable)
            {
                MeshRend.sharedMaterial = ColorPallet.PaintFillMat;
                block.SetColor("_FillAmount", Vector4.zero);
            }
            else if (textureMask != null)
            {
                MeshRend.sharedMaterial = ColorPallet.PaintMaskMat;
                block.SetTexture("_RawMaskTex", textureMask);
                block.SetColor("_MaskingColor", ShaderDrawMethod.colorMap[texMaskColor].linear);
            }
            else
            {
                MeshRend.sharedMaterial = ColorPallet.PaintMat;
            }

            // Behaviours add their properties before the block is applied, so their values reach
            // the renderer in the same call.
            OnInitializeMaterial.Invoke(block);
            MeshRend.SetPropertyBlock(block);

            if (Application.isPlaying)
            {
                if (shouldBlur)
                    Graphics.Blit(storedTex, blurTex, BlurMaterial);
            }
        }
    }

    /// <summary>
    /// Refreshes the blurred copy first, then, for fillable objects and unblocked colours only,
    /// estimates new coverage: a disc πr² for a fresh hit, or a strip 2r × distance when the same
    /// painter hit on this or the previous frame. With brush 0.1 on area 2, a fresh hit adds
    /// 0.0314/2 ≈ 0.0157; a next-frame move of 0.2 adds 0.04/2 = 0.02.
    /// </summary>
    public void WriteToSurface(float _brushSize, Vector3 _hitPosition, ShaderDrawMethod _painter, BrushColors _brushColor)
    {
        if (shouldBlur)
            Graphics.Blit(storedTex, blurTex, BlurMaterial);

        if (!isFillable || (_brushColor == BrushColors.Red && red) || (_brushColor == BrushColors.Green && green) || (_brushColor == BrushColors.Blue && blue) || (_brushColor == BrushColors.White_Clear && white) || (_brushColor == BrushColors.Black && black))
            return;


        if (!paintersRegistry.ContainsKey(_painter))
        {
            paintersRegistry.Add(_painter, new Painters());
        }

        float surfaceAreaPainted = 0;

        // A gap of two or more frames, or a painter never seen before (frame 0), starts a new
        // stroke.
        if (Time.frameCount - paintersRegistry[_painter].lastFrameHit > 1 || paintersRegistry[_painter].lastFrameHit == 0)
        {
            surfaceAreaPainted += _brushSize * _brushSize * Mathf.PI;
        }
        else
        {
            float distance = Vector3.Distance(paintersRegistry[_painter].lastHitPosition, _hitPosition);
            surfaceAreaPainted += distance * _brushSize * 2;
        }
        surfaceAreaPainted /= SurfaceArea;

        if (_brushColor == BrushColors.Red)
            surfaceAreaCoveredByColors.x += surfaceAreaPainted;
        if (_brushColor == BrushColors.Green)
            surfaceAreaCoveredByColors.y += surfaceAreaPainted;
        if (_brushColor == BrushColors.Blue)
            surfaceAreaCoveredByColors.z += surfaceAreaPainted;
        // Clearing lowers every channel by a quarter of the painted fraction; values are not
        // clamped, so a channel can go below zero.
        if (_brushColor == BrushColors.White_Clear)
            surfaceAreaCoveredByColors -= Vector4.one * surfaceAreaPainted * .25f;
        if (_brushColor == BrushColors.Black)
            surfaceAreaCoveredByColors.w += surfaceAreaPainted;

        // Nothing below happens until the tally vector's length passes half the threshold; with
        // the default 0.8 that is 0.4, and the shader's _FillAmount is not updated before then.
        if (surfaceAreaCoveredByColors.magnitude > fillMinValue * .5f)
        {
            if (surfaceAreaCoveredByColors.x > fillMinValue || surfaceAreaCoveredByColors.y > fillMinValue || surfaceAreaCoveredByColors.z > fillMinValue)
            {
                // Lerp clamps t to 1, so a length of 1 or more snaps the vector to its normalized
                // form; (0.9,0,0,0) has length 0.9 and x becomes 0.9 + 0.1 × 0.9 = 0.99.
                surfaceAreaCoveredByColors = Vector4.Lerp(surfaceAreaCoveredByColors, surfaceAreaCoveredByColors.normalized, surfaceAreaCoveredByColors.magnitude);
            }

            // Red is checked first, then green, blue and black, so only one colour fills per hit;
            // FillObject zeroes the tally, so the UpdateFillAmount call after it sends zeros.
            if (surfaceAreaCoveredByColors.x > fillMinValue)
            {
                isFilledIn = true;
                fillColor = BrushColors.Red;
                if (isFilledIn)
                {
                    OnFilledInRed.Invoke();
                    FillObject(fillColor);
                }
            }
            else if (surfaceAreaCoveredByColors.y > fillMinValue)
            {
                isFilledIn = true;
                fillColor = BrushColors.Green;
                if (isFilledIn)
                {
                    OnFilledInGreen.Invoke();
                    FillObject(fillColor);
                }
            }
            else if (surfaceAreaCoveredByColors.z > fillMinValue)
            {
                isFilledIn = true;
                fillColor = BrushColors.Blue;
                if (isFilledIn)
                {
                    OnFilledInBlue.Invoke();
                    FillObject(fillColor);
                }
            }
            else if (surfaceAreaCoveredByColors.w > fillMinValue)
            {
                isFilledIn = true;
                fillColor = BrushColors.Black;
                if (isFilledIn)
                {
                    OnFilledInBlack.Invoke();
                    FillObject(fillColor);
                }
            }

            UpdateFillAmount();
        }

        paintersRegistry[_painter] = new Painters { lastFrameHit = Time.frameCount, lastHitPosition = _hitPosition };

        // Reached only for tallied hits, since blocked colours and non-fillable objects returned
        // earlier.
        OnPaint.Invoke(_brushColor);
    }

    /// <summary>
    /// Resets storedTex to a flat colour from ShaderDrawMethod.colorMap with no texture, refreshes
    /// the blurred copy and clears the tally before spreading. Neighbours get fillColor set after
    /// their fill; this object's fillColor is left to the caller.
    /// </summary>
    public void FillObject(BrushColors _brushColor)
    {
        if (isFilling)
            return;
        isFilling = true;
        storedTex.initializationColor = ShaderDrawMethod.colorMap[_brushColor];
        storedTex.initializationSource = CustomRenderTextureInitializationSource.TextureAndColor;
        storedTex.initializationTexture = null;
        storedTex.Initialize();
        if (shouldBlur && blurTex != null)
            Graphics.Blit(storedTex, blurTex, BlurMaterial);

        surfaceAreaCoveredByColors = Vector4.zero;

        // Neighbours are filled recursively; one that is being filled already is skipped, so a
        // cycle in FillNeighbors ends.
        for (int i = 0; i < FillNeighbors.Count; i++)
        {
            FillNeighbors[i].FillObject(_brushColor);
            FillNeighbors[i].fillColor = _brushColor;
        }
        isFilling = false;
    }

    /// <summary>
    /// Same reset as the colour overload but with the given texture and a white tint; neighbours'
    /// fillColor is left unchanged.
    /// </summary>
    public void FillObject(Texture texture)
    {
        if (isFilling)
            return;
        isFilling = true;
        storedTex.initializationColor = Color.white;
        storedTex.initializationSource = CustomRenderTextureInitializationSource.TextureAndColor;
        storedTex.initializationTexture = texture;
        storedTex.Initialize();
        if (shouldBlur && blurTex != null)
            Graphics.Blit(storedTex, blurTex, BlurMaterial);

        surfaceAreaCoveredByColors = Vector4.zero;

        for (int i = 0; i < FillNeighbors.Count; i++)
        {
            FillNeighbors[i].FillObject(texture);
        }
        isFilling = false;
    }

    public void FillObjectViaInt(int BrushColorInt)
    {
        BrushColors brushColor = (BrushColors)BrushColorInt;
        FillObject(brushColor);
    }

    #region External
    /// <summary>
    /// &amp;&amp; binds tighter than ||, so each colour is tested only against its own flag; the
    /// result is the inverse of the blocked flags.
    /// </summary>
    public bool CanPaintThisColor(BrushColors _color)
    {
        if (_color == BrushColors.Red && red || _color == BrushColors.Green && green || _color == BrushColors.Blue && blue || _color == BrushColors.White_Clear && white || _color == BrushColors.Black && black)
            return false;
        else
            return true;
    }

    private void UpdateFillAmount()
    {
        // Reading the renderer's block first keeps properties such as _MainTex and the mask
        // textures set by InitializeMaterial.
        if (block == null)
            block = new MaterialPropertyBlock();
        MeshRend.GetPropertyBlock(block);
        block.SetVector("_FillAmount", surfaceAreaCoveredByColors);
        MeshRend.SetPropertyBlock(block);
    }
    #endregion

    /// <summary>
    /// When saving is on, makes storedTex the active render target, reads it back into a CPU
    /// texture, encodes it as PNG and writes the file; the bytes are taken before the temporary
    /// texture is destroyed.
    /// </summary>
    void OnDestroy()
    {
        if (SaveBetweenScenes && storedTex != null)
        {
            RenderTexture.active = storedTex;

            saveTexture = new Texture2D(storedTex.width, storedTex.height, TextureFormat.ARGB32, false);
            saveTexture.ReadPixels(new Rect(0, 0, storedTex.width, storedTex.height), 0, 0);
            saveTexture.Apply();

            byte[] bytes = saveTexture.EncodeToPNG();

            if (Application.isPlaying)
                Destroy(saveTexture);
            else
                DestroyImmediate(saveTexture);
            File.WriteAllBytes(savePath, bytes);
        }
    }

    #region Math
    /// <summary>
    /// Skinned renderers give their shared mesh rather than the animated pose; other objects use
    /// the MeshFilter.
    /// </summary>
    private Mesh GetMesh()
    {
        if (IsSkinnedMesh)
            return ((SkinnedMeshRenderer)meshRend).sharedMesh;
        else if (MeshFilter != null)
            return meshFilter.sharedMesh;

        return null;
    }

    /// <summary>
    /// Bakes the skinned mesh's current pose into a new Mesh the caller owns; other renderers fall
    /// back to GetMesh.
    /// </summary>
    private Mesh GetBakedMesh()
    {

        if (IsSkinnedMesh)
        {
            Mesh m = new Mesh();
            ((SkinnedMeshRenderer)meshRend).BakeMesh(m);
            return m;
        }
        else return GetMesh();
    }

    /// <summary>
    /// Sums triangle areas as half the cross-product length of two edges in world space. Edges go
    /// through localToWorldMatrix as Vector4 with w 0, so scale and rotation apply but translation
    /// does not; a unit right triangle on an object scaled by 2 gives edges of length 2 and area 2.
    /// </summary>
    public float Area(Mesh mesh)
    {
        var vertices = mesh.vertices;
        var triangles = mesh.triangles;
        var area = 0f;

        for (int i = 0; i < triangles.Length; i += 3)
        {
            var edgeA = (Vector3)(transform.localToWorldMatrix * (Vector4)(vertices[triangles[i + 1]] - vertices[triangles[i]]));
            var edgeB = (Vector3)(transform.localToWorldMatrix * (Vector4)(vertices[triangles[i + 2]] - vertices[triangles[i]]));
            area += Vector3.Cross(edgeA, edgeB).magnitude;
        }
        area *= .5f;

        return area;
    }

    [Serializable]
    class InitializeMaterialEvent : PaintBehaviourEvent<MaterialPropertyBlock>
    {
        public InitializeMaterialEvent(GameObject _gameObject)
            : base(_gameObject)
        {
        }

        protected override string MethodName
        {
            get
            {
                return "OnInitializeMaterial";
            }
        }
    }

    [Serializable]
    class PaintEvent : PaintBehaviourEvent<BrushColors>
    {
        public PaintEvent(GameObject _gameObject)
            : base(_gameObject)
        {
        }

        protected override string MethodName
        {
            get
            {
                return "OnPaint";
            }
        }
    }

    /// <summary>
    /// Created on first use, so the list of behaviours is captured then; components added
    /// afterwards are not called.
    /// </summary>
    InitializeMaterialEvent onInitializeMaterial;
    private InitializeMaterialEvent OnInitializeMaterial
    {
        get
        {
            if (onInitializeMaterial == null)
                onInitializeMaterial = new InitializeMaterialEvent(gameObject);
            return onInitializeMaterial;
        }
        set { onInitializeMaterial = value; }
    }
    PaintEvent onPaint;
    private PaintEvent OnPaint
    {
        get
        {
            if (onPaint == null)
                onPaint = new PaintEvent(gameObject);
            return onPaint;
        }
        set { onPaint = value; }
    }

    /// <summary>
    /// Scans the GameObject's PaintBehaviour components once, in the constructor, keeping each one
    /// whose type has a public method named MethodName with exactly the types parameters.
    /// </summary>
    abstract class PaintBehaviourEvent
    {
        private GameObject gameObject;

        public PaintBehaviourEvent(GameObject _gameObject)
        {
            gameObject = _gameObject;
            UpdateMethods();
        }

        protected virtual Type[] types { get { return new Type[0]; } }
        protected abstract string MethodName { get; }

        KeyValuePair<PaintBehaviour, MethodInfo>[] paintBehaviours = new KeyValuePair<PaintBehaviour, MethodInfo>[0];

        /// <summary>
        /// Arguments pass straight to MethodInfo.Invoke, so their count and types must fit the
        /// parameter list.
        /// </summary>
        public void Invoke(params object[] _parameters)
        {
            for (int i = 0; i < paintBehaviours.Length; i++)
                paintBehaviours[i].Value.Invoke(paintBehaviours[i].Key, _parameters);
        }

        private void UpdateMethods()
        {
            paintBehaviours = gameObject.GetComponents<PaintBehaviour>()
                .Where(b => b.GetType().GetMethod(MethodName, types) != null)
                .Select(b => new KeyValuePair<PaintBehaviour, MethodInfo>(b, b.GetType().GetMethod(MethodName, types)))
                .ToArray();
        }
    }

    /// <summary>
    /// Each generic form fixes the parameter types from its type arguments; the forms below do the
    /// same for two to five parameters.
    /// </summary>
    abstract class PaintBehaviourEvent<T> : PaintBehaviourEvent
    {
        public PaintBehaviourEvent(GameObject _gameObject)
            : base(_gameObject)
        {
        }

        protected sealed override Type[] types
        {
            get
            {
                return new Type[]
            {
                typeof(T)
            };
            }
        }
    }

    abstract class PaintBehaviourEvent<T0, T1> : PaintBehaviourEvent
    {
        public PaintBehaviourEvent(GameObject _gameObject)
            : base(_gameObject)
        {
        }

        protected sealed override Type[] types
        {
            get
            {
                return new Type[]
            {
                typeof(T0),
                typeof(T1)
            };
            }
        }
    }

    abstract class PaintBehaviourEvent<T0, T1, T2> : PaintBehaviourEvent
    {
        public PaintBehaviourEvent(GameObject _gameObject)
            : base(_gameObject)
        {
        }

        protected sealed override Type[] types
        {
            get
            {
                return new Type[]
            {
                typeof(T0),
                typeof(T1),
                typeof(T2)
            };
            }
        }
    }

    abstract class PaintBehaviourEvent<T0, T1, T2, T3> : PaintBehaviourEvent
    {
        public PaintBehaviourEvent(GameObject _gameObject)
            : base(_gameObject)
        {
        }

        protected sealed override Type[] types
        {
            get
            {
                return new Type[]
            {
                typeof(T0),
                typeof(T1),
                typeof(T2),
                typeof(T3)
            };
            }
        }
    }

    abstract class PaintBehaviourEvent<T0, T1, T2, T3, T4> : PaintBehaviourEvent
    {
        public PaintBehaviourEvent(GameObject _gameObject)
            : base(_gameObject)
        {
        }

        protected sealed override Type[] types
        {
            get
            {
                return new Type[]
            {
                typeof(T0),
                typeof(T1),
                typeof(T2),
                typeof(T3),
                typeof(T4)
            };
            }
        }
    }
    #endregion
}
