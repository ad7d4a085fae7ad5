// Stand-in for the Unity engine (not Unity's code): the object model. Objects, game objects,
// components, behaviours with coroutines, the transform hierarchy, and the attributes the scripts use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        string objectName = "";
        internal bool destroyed;
        public virtual string name { get => objectName; set => objectName = value; }

        static bool Alive(Object o) => !(o is null) && !o.destroyed;
        public static bool operator ==(Object a, Object b) => Alive(a) && Alive(b) ? ReferenceEquals(a, b) : !Alive(a) && !Alive(b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => Alive(o);
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>Destroyed at the end of the frame, after OnDestroy.</summary>
        public static void Destroy(Object o) { if (!(o is null)) Host.destroyQueue.Add(o); }
        public static void DestroyImmediate(Object o) => Host.DestroyNow(o);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = GameObject.CloneTree(source, map);
            foreach (Component c in map.Values.OfType<Component>())
                foreach (var f in c.GetType().GetFields(Host.Instance))
                    if (f.GetValue(c) is Object o && map.TryGetValue(o, out Object mapped))
                        f.SetValue(c, mapped);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return (T)map[original];
        }

        internal Object ShallowCopy() => (Object)MemberwiseClone();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; }
        public string tag = "Untagged";
        public int layer;
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>With RectTransform among the types, it stands in for the Transform.</summary>
        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            transform = (Transform)AddComponent(types.Contains(typeof(RectTransform)) ? typeof(RectTransform) : typeof(Transform));
            foreach (Type t in types.Where(t => t != typeof(RectTransform)))
                AddComponent(t);
        }

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            activeSelf = value;
            // Deactivating sends no OnDisable in this stub, unlike Unity, which calls OnDisable on
            // each enabled behaviour that goes inactive; only the OnEnable side of a change in
            // activity is modelled.
            if (!was && activeInHierarchy)
                foreach (Component c in transform.AllBelow().SelectMany(t => t.gameObject.components).ToList())
                    if (c.awoken && c is Behaviour b && b.enabled) Host.Send(b, "OnEnable");
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            Host.FillSerialized(c, 0);
            components.Add(c);
            Host.components.Add(c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; !(t is null); t = t.parent)
                if (t.GetComponent<T>() is T found) return found;
            return default;
        }

        internal static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            // The recursive call gives every copied child a name ending in "(Clone)", while Unity
            // adds it only to the root of the copy and leaves children's names unchanged.
            var copy = new GameObject(source.name + "(Clone)", source.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0])
            { tag = source.tag, layer = source.layer, activeSelf = source.activeSelf };
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components.Where(c => !(c is Transform)))
            {
                // MemberwiseClone shares reference-type fields such as lists and arrays between
                // original and copy, unlike Unity, whose Instantiate gives the copy its own
                // serialized values; only direct fields that point at objects in the copied tree
                // are remapped.
                var clone = (Component)c.ShallowCopy();
                clone.gameObject = copy;
                clone.awoken = clone.started = false;
                copy.components.Add(clone);
                Host.components.Add(clone);
                map[c] = clone;
            }
            foreach (Transform child in source.transform)
                CloneTree(child.gameObject, map).transform.SetParent(copy.transform, false);
            return copy;
        }
    }

    public class Component : Object
    {
        internal bool awoken, started;
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        public bool enabled
        {
            get => isEnabled;
            set
            {
                bool wasOn = isActiveAndEnabled;
                isEnabled = value;
                // Turning a behaviour off sends no OnDisable in this stub, unlike Unity, which
                // calls OnDisable when an active and enabled behaviour is disabled.
                if (!wasOn && isActiveAndEnabled && awoken) Host.Send(this, "OnEnable");
            }
        }
        public bool isActiveAndEnabled => isEnabled && gameObject.activeInHierarchy;
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal double wakeAt;
        internal int yieldedFrame;
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>Runs at once up to the first yield, then from the host's frames.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine { owner = this, routine = routine };
            Host.coroutines.Add(c);
            Host.Resume(c);
            return c;
        }
        public void StopCoroutine(IEnumerator routine) => Host.coroutines.RemoveAll(c => c.owner == this && c.routine == routine);
        public void StopAllCoroutines() => Host.coroutines.RemoveAll(c => c.owner == this);
    }

    public sealed class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Transform : Component, IEnumerable
    {
        Transform parentTransform;
        readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get => parentTransform; set => SetParent(value); }

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            Vector3 pos = position;
            Quaternion rot = rotation;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays) { position = pos; rotation = rot; }
        }

        public Vector3 position
        {
            get => parent is null ? localPosition : parent.TransformPoint(localPosition);
            set => localPosition = parent is null ? value : parent.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => parent is null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent is null ? value : Quaternion.Inverse(parent.rotation) * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 lossyScale => parent is null ? localScale : Vector3.Scale(parent.lossyScale, localScale);
        public Vector3 forward => rotation * Vector3.forward;
        public Matrix4x4 localToWorldMatrix =>
            (parent is null ? Matrix4x4.identity : parent.localToWorldMatrix) * Matrix4x4.TRS(localPosition, localRotation, localScale);

        public Vector3 TransformPoint(Vector3 p) => localToWorldMatrix.MultiplyPoint(p);
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 d = Quaternion.Inverse(rotation) * (p - position), s = lossyScale;
            return new Vector3(d.x / s.x, d.y / s.y, d.z / s.z);
        }

        /// <summary>Moves along the transform's own axes.</summary>
        public void Translate(Vector3 translation) => position += rotation * translation;
        public void LookAt(Transform target) => rotation = Quaternion.LookRotation(target.position - position, Vector3.up);

        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
        internal IEnumerable<Transform> AllBelow() => new[] { this }.Concat(children.SelectMany(c => c.AllBelow()));
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }

    [AttributeUsage(AttributeTargets.Field)] public class PropertyAttribute : Attribute { }
    public class SerializeField : Attribute { }
    public class HideInInspector : Attribute { }
    public class ExecuteInEditMode : Attribute { }
    public class RuntimeInitializeOnLoadMethodAttribute : Attribute { }
    public class HeaderAttribute : PropertyAttribute { public HeaderAttribute(string header) { } }
    public class SpaceAttribute : PropertyAttribute { public SpaceAttribute(float height) { } }
    public class RangeAttribute : PropertyAttribute { public RangeAttribute(float min, float max) { } }
    public class RequireComponent : Attribute { public RequireComponent(Type type) { } }
}
