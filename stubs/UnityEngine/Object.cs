// Stand-in for the Unity engine, written from the scripts' calls: objects, game objects,
// components and the transform hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static implicit operator bool(Object o) => !IsNull(o);
        public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && IsNull(this);
        public override int GetHashCode() => base.GetHashCode();

        public static T Instantiate<T>(T original) where T : Object => (T)Engine.Clone(original, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Engine.Clone(original, position, rotation);

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            if (obj) Engine.destroyQueue.Add(obj);
        }

        public static T FindObjectOfType<T>() where T : Object =>
            Engine.SceneObjects().SelectMany(o => o.components).OfType<T>().FirstOrDefault();
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new()
        {
            // Unity calls Awake and OnEnable on a new ScriptableObject; here neither message is
            // sent.
            var instance = new T { name = typeof(T).Name };
            Engine.FillSerialized(instance);
            return instance;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool isAsset;
        bool active = true;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            this.components.Add(new Transform { gameObject = this });
            Engine.objects.Add(this);
            foreach (var type in components) AddComponent(type);
        }

        public GameObject gameObject => this;
        public Transform transform => (Transform)components[0];
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        /// <summary>
        /// Only flips the flag: unlike Unity, no OnEnable or OnDisable is sent, and a first
        /// activation does not trigger Awake, which here has already run in AddComponent.
        /// </summary>
        public void SetActive(bool value) => active = value;
        public bool CompareTag(string tag) => this.tag == tag;

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

        /// <summary>Self first, then the active children depth first.</summary>
        public T[] GetComponentsInChildren<T>() => Tree().SelectMany(o => o.components).OfType<T>().ToArray();

        internal IEnumerable<GameObject> Tree()
        {
            yield return this;
            foreach (var child in transform.children.ToList())
                if (child.gameObject.activeSelf)
                    foreach (var o in child.gameObject.Tree()) yield return o;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// <summary>Adds the components that [RequireComponent] names first; Awake runs at once.</summary>
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (!components.Any(required.type.IsInstanceOfType)) AddComponent(required.type);
            if (type == typeof(RectTransform) && !(transform is RectTransform))
                components[0] = transform.BecomeRect();
            if (typeof(Transform).IsAssignableFrom(type)) return transform;
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            Engine.FillSerialized(component);
            // Awake is sent at once even if this object is inactive, and OnEnable never is; Unity
            // waits until the object is active and then sends both.
            Engine.Call(component, "Awake");
            return component;
        }

        /// <summary>Calls the named method on every script of this object that has one.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            bool received = false;
            foreach (var component in components.ToList())
                received |= Engine.Call(component, methodName, value);
            if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;
        /// <summary>
        /// Setting this sends no OnEnable or OnDisable, unlike Unity, which sends them when the
        /// value changes.
        /// </summary>
        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        /// <summary>Runs the routine's first step at once; the frames resume it.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            // Starts even on an inactive object and keeps running after the object is deactivated;
            // Unity refuses to start a coroutine there and stops its coroutines on deactivation.
            var coroutine = new Coroutine { owner = this, routine = routine };
            Engine.coroutines.Add(coroutine);
            Engine.Step(coroutine);
            return coroutine;
        }

        public void StopCoroutine(Coroutine routine) => routine.done = true;

        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            Engine.invokes.Add(new Engine.Invoke { owner = this, method = methodName, due = Engine.time + time, rate = repeatRate });
    }

    public class Transform : Component
    {
        Vector3 localPos;
        Quaternion localRot = Quaternion.identity;
        Vector3 localScl = Vector3.one;
        Transform parentTransform;
        internal List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get => localPos; set => localPos = value; }
        public Vector3 localScale { get => localScl; set => localScl = value; }
        public Transform parent { get => parentTransform; set => SetParent(value); }

        public Vector3 position
        {
            get => parentTransform == null ? localPos : parentTransform.TransformPoint(localPos);
            set => localPos = parentTransform == null ? value : parentTransform.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parentTransform == null ? localRot : parentTransform.rotation * localRot;
            set => localRot = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
        }

        public Vector3 lossyScale => parentTransform == null ? localScl : Vector3.Scale(parentTransform.lossyScale, localScl);
        public Vector3 right => rotation * Vector3.right;

        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            parentTransform?.children.Remove(this);
            parentTransform = p;
            p?.children.Add(this);
            if (!worldPositionStays) return;
            position = pos;
            rotation = rot;
            localScale = p == null ? scale : Divide(scale, p.lossyScale);
        }

        /// <summary>Moves in this transform's own space.</summary>
        public void Translate(Vector3 translation) => position += rotation * translation;
        public Vector3 InverseTransformDirection(float x, float y, float z) => Quaternion.Inverse(rotation) * new Vector3(x, y, z);

        Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);
        Vector3 InverseTransformPoint(Vector3 p) => Divide(Quaternion.Inverse(rotation) * (p - position), lossyScale);
        static Vector3 Divide(Vector3 a, Vector3 b) => new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);

        /// <summary>Puts a RectTransform in this transform's place, as a UI object has.</summary>
        internal RectTransform BecomeRect()
        {
            var rect = new RectTransform { gameObject = gameObject, localPos = localPos, localRot = localRot, localScl = localScl, parentTransform = parentTransform, children = children };
            if (parentTransform != null) parentTransform.children[parentTransform.children.IndexOf(this)] = rect;
            foreach (var child in children) child.parentTransform = rect;
            return rect;
        }

        internal void CopyLocal(Transform from)
        {
            localPos = from.localPos;
            localRot = from.localRot;
            localScl = from.localScl;
        }
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax = new Vector2(0.5f, 0.5f);
        public Vector2 pivot = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta = new Vector2(100, 100);
        /// <summary>
        /// Kept apart from localPosition, so changing the offsets here moves nothing in position,
        /// while in Unity anchoredPosition and localPosition move together.
        /// </summary>
        Vector2 anchoredPosition;

        /// <summary>The lower left corner relative to the lower left anchor.</summary>
        public Vector2 offsetMin
        {
            get => anchoredPosition - Vector2.Scale(sizeDelta, pivot);
            set
            {
                Vector2 change = value - offsetMin;
                sizeDelta -= change;
                anchoredPosition += Vector2.Scale(change, Vector2.one - pivot);
            }
        }

        /// <summary>The upper right corner relative to the upper right anchor.</summary>
        public Vector2 offsetMax
        {
            get => anchoredPosition + Vector2.Scale(sizeDelta, Vector2.one - pivot);
            set
            {
                Vector2 change = value - offsetMax;
                sizeDelta += change;
                anchoredPosition += Vector2.Scale(change, pivot);
            }
        }

        /// <summary>The anchored share of the parent rectangle plus sizeDelta.</summary>
        public Rect rect
        {
            get
            {
                Rect outer = parent is RectTransform p ? p.rect : new Rect();
                // Only width and height are filled in and x and y stay 0, whereas Unity's rect
                // starts at minus pivot times size, which is (-50, -50) for the default pivot
                // (0.5, 0.5) and size 100.
                return new Rect(0, 0, outer.width * (anchorMax.x - anchorMin.x) + sizeDelta.x, outer.height * (anchorMax.y - anchorMin.y) + sizeDelta.y);
            }
        }

        internal void CopyRect(RectTransform from)
        {
            anchorMin = from.anchorMin;
            anchorMax = from.anchorMax;
            pivot = from.pivot;
            sizeDelta = from.sizeDelta;
            anchoredPosition = from.anchoredPosition;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public readonly Type type;
        public RequireComponent(Type requiredComponent) { type = requiredComponent; }
    }

    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string menuName { get; set; }
    }

    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public sealed class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    public sealed class ExecuteInEditMode : Attribute { }
}
