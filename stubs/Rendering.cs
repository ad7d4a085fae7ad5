// Stand-in for the Unity engine (not Unity's code): cameras, materials, shaders, textures, meshes and
// resources. Materials, property blocks and shader globals are real property stores; Unity's renderer
// is not rebuilt, so blits, mesh draws and the textures' pixels are plain.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60, nearClipPlane = 0.3f, farClipPlane = 1000;
        public int cullingMask = -1;
        public Color backgroundColor;
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        public bool allowMSAA = true;
        public RenderTexture targetTexture;

        /// <summary>The enabled camera tagged MainCamera.</summary>
        public static Camera main => Host.components.OfType<Camera>().FirstOrDefault(c => !c.destroyed && c.isActiveAndEnabled && c.tag == "MainCamera");
        public int pixelWidth => targetTexture ? targetTexture.width : Screen.width;
        public int pixelHeight => targetTexture ? targetTexture.height : Screen.height;
        public float aspect => (float)pixelWidth / pixelHeight;

        /// <summary>From the camera's position through the viewport point (0..1 on each axis).</summary>
        public Ray ViewportPointToRay(Vector3 point)
        {
            float t = Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2);
            // Unity's ray starts on the near clip plane; this one starts at the camera's position.
            return new Ray(transform.position, transform.rotation * new Vector3((2 * point.x - 1) * t * aspect, (2 * point.y - 1) * t, 1));
        }

        /// <summary>Draws nothing; hands the image to the camera's OnRenderImage behaviours.</summary>
        public void Render()
        {
            var source = new RenderTexture(pixelWidth, pixelHeight, 24);
            foreach (MonoBehaviour b in GetComponents<MonoBehaviour>()) Host.Send(b, "OnRenderImage", source, targetTexture);
        }
    }

    public class MaterialPropertyBlock
    {
        internal readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public void SetFloat(string name, float value) => values[name] = value;
        public float GetFloat(string name) => values.TryGetValue(name, out object v) ? (float)v : 0;
        public void SetVector(string name, Vector4 value) => values[name] = value;
        public Vector4 GetVector(string name) => values.TryGetValue(name, out object v) ? (Vector4)v : Vector4.zero;
        public void SetColor(string name, Color value) => SetVector(name, value);
        public Color GetColor(string name) => GetVector(name);
        public void SetTexture(string name, Texture value) => values[name] = value;
        public Texture GetTexture(string name) => values.TryGetValue(name, out object v) ? (Texture)v : null;
    }

    public class Material : Object
    {
        readonly MaterialPropertyBlock properties = new MaterialPropertyBlock();
        readonly HashSet<string> keywords = new HashSet<string>();

        Material() { }
        public Material(Shader shader) { name = shader?.name; }

        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public void SetFloat(string name, float value) => properties.SetFloat(name, value);
        public float GetFloat(string name) => properties.GetFloat(name);
        public void SetVector(string name, Vector4 value) => properties.SetVector(name, value);
        public void SetColor(string name, Color value) => properties.SetColor(name, value);
        public Color GetColor(string name) => properties.GetColor(name);
        public void SetTexture(string name, Texture value) => properties.SetTexture(name, value);
        public void EnableKeyword(string keyword) => keywords.Add(keyword);
        public void DisableKeyword(string keyword) => keywords.Remove(keyword);
    }

    public class Shader : Object
    {
        static readonly MaterialPropertyBlock globals = new MaterialPropertyBlock();
        /// <summary>
        /// Every call makes a new Shader with the given name, even a name no shader has; Unity
        /// returns null for a shader it cannot find.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
        public static void SetGlobalFloat(string name, float value) => globals.SetFloat(name, value);
        public static void SetGlobalColor(string name, Color value) => globals.SetColor(name, value);
        public static Color GetGlobalColor(string name) => globals.GetColor(name);
    }

    public static class Resources
    {
        /// <summary>A blank placeholder with the asked name: no assets ship with the scripts.</summary>
        public static T Load<T>(string path) where T : Object
        {
            // Unity returns null when nothing is at the path; here a blank T is always made,
            // through a non-public constructor if T has no public one, as with Material.
            var asset = (T)Activator.CreateInstance(typeof(T), true);
            asset.name = path;
            return asset;
        }
    }

    public class Texture : Object
    {
        public int width, height;
        public Vector2 texelSize => new Vector2(1f / width, 1f / height);
    }

    public enum TextureFormat { ARGB32 = 5 }

    public class Texture2D : Texture
    {
        static readonly byte[] signature = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A };

        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }

        /// <summary>Takes the size from a PNG's header; false for data that is not a PNG.</summary>
        public bool LoadImage(byte[] data)
        {
            if (data.Length < 24 || !data.Take(8).SequenceEqual(signature)) return false;
            width = BigEndian(data, 16);
            height = BigEndian(data, 20);
            return true;
        }

        /// <summary>The PNG signature and header with the texture's size; pixels are not kept.</summary>
        public byte[] EncodeToPNG()
        {
            var bytes = new List<byte>(signature) { 0, 0, 0, 13, (byte)'I', (byte)'H', (byte)'D', (byte)'R' };
            bytes.AddRange(BitConverter.GetBytes(width).Reverse());
            bytes.AddRange(BitConverter.GetBytes(height).Reverse());
            return bytes.ToArray();
        }

        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }
        static int BigEndian(byte[] d, int i) => d[i] << 24 | d[i + 1] << 16 | d[i + 2] << 8 | d[i + 3];
    }

    public enum RenderTextureMemoryless { None = 0, Color = 1 }

    public class RenderTexture : Texture
    {
        public static RenderTexture active;
        public RenderTextureMemoryless memorylessMode;
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
        public RenderTexture(RenderTexture source) : this(source.width, source.height, 0) { }
    }

    public enum CustomRenderTextureInitializationSource { TextureAndColor = 0, Material = 1 }

    public class CustomRenderTexture : RenderTexture
    {
        public Texture initializationTexture;
        public Color initializationColor = Color.white;
        public CustomRenderTextureInitializationSource initializationSource;
        public CustomRenderTexture(int width, int height) : base(width, height, 0) { }
        public void Initialize() { }
    }

    public static class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest, Material mat) { }
        public static void Blit(Texture source, RenderTexture dest, Material mat, int pass) { }
        public static void DrawMesh(Mesh mesh, Matrix4x4 matrix, Material material, int layer, Camera camera) { }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public int[] triangles = new int[0];
        public Vector2[] uv = new Vector2[0];
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
    }

    public class Renderer : Component
    {
        readonly MaterialPropertyBlock block = new MaterialPropertyBlock();
        public Material sharedMaterial;
        public void GetPropertyBlock(MaterialPropertyBlock dest) => Copy(block, dest);
        public void SetPropertyBlock(MaterialPropertyBlock source) => Copy(source, block);
        static void Copy(MaterialPropertyBlock from, MaterialPropertyBlock to)
        {
            if (from == to) return;
            to.values.Clear();
            foreach (var v in from.values) to.values[v.Key] = v.Value;
        }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh;
        public void BakeMesh(Mesh mesh)
        {
            // Unity bakes the current skinned pose into the mesh; this copies the shared mesh's
            // arrays as they stand, so both meshes then hold the same array objects.
            mesh.vertices = sharedMesh.vertices;
            mesh.triangles = sharedMesh.triangles;
            mesh.uv = sharedMesh.uv;
        }
    }

    public class Sprite : Object { }

    public struct Keyframe
    {
        public float time, value;
        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }

    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys;
        public AnimationCurve() : this(new Keyframe[0]) { }
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys.OrderBy(k => k.time).ToArray(); }

        /// <summary>Straight lines between the keys, flat past the ends; 0 without keys.</summary>
        public float Evaluate(float time)
        {
            // Unity interpolates between keys along their tangents; here each span is a straight
            // line, so keys (0, 0) and (1, 10) give 5 at time 0.5.
            if (keys.Length == 0) return 0;
            if (time <= keys[0].time) return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
                if (time <= keys[i].time)
                    return Mathf.Lerp(keys[i - 1].value, keys[i].value, (time - keys[i - 1].time) / (keys[i].time - keys[i - 1].time));
            return keys[keys.Length - 1].value;
        }
    }

    public class CanvasGroup : Behaviour
    {
        float groupAlpha = 1;
        public float alpha { get => groupAlpha; set => groupAlpha = Mathf.Clamp01(value); }
        public bool interactable = true;
    }
}
