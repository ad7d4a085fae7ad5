// Stand-in for the Unity engine and two of Unity's packages (not their code): UI graphics, events,
// scene loading, TextMesh Pro's text and the Standard Assets' first-person controller.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        static readonly Material defaultMaterial = new Material(Shader.Find("UI/Default"));
        Material customMaterial;
        public Color color = Color.white;
        /// <summary>Graphics without a material of their own share the default one.</summary>
        public Material material { get => customMaterial ?? defaultMaterial; set => customMaterial = value; }
        public RectTransform rectTransform => transform as RectTransform;
    }

    public class Image : Graphic
    {
        float fill = 1;
        public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
        public Sprite sprite;
    }

    public class RawImage : Graphic { }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [Serializable]
    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray()) call();
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    /// <summary>No scenes ship with the scripts: loading one makes it the active scene by name.</summary>
    public static class SceneManager
    {
        static Scene active;
        public static void LoadScene(string sceneName) => active = new Scene { name = sceneName };
        public static Scene GetActiveScene() => active;
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.UI.Graphic
    {
        public string text = "";
    }
}

namespace UnityStandardAssets.Characters.FirstPerson
{
    /// <summary>Mouse look and walking belong to the host here; the player only turns this on and off.</summary>
    public class FirstPersonController : MonoBehaviour { }
}
