// Stand-in for the Unity engine, written from the scripts' calls: the player loop that calls the
// scripts (Awake, Start, FixedUpdate, Update, coroutines, InvokeRepeating, Destroy at the end of
// the frame, scene loads) and the copying that Instantiate and the serializer do.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal static class Engine
    {
        internal const float FrameTime = 0.02f;
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<Invoke> invokes = new List<Invoke>();
        internal static List<Object> destroyQueue = new List<Object>();
        internal static string sceneToLoad;
        internal static int frame;
        internal static double time;

        internal class Invoke
        {
            public MonoBehaviour owner;
            public string method;
            public double due;
            public float rate;
        }

        internal static IEnumerable<GameObject> SceneObjects() =>
            objects.Where(o => !o.destroyed && !o.isAsset && o.activeInHierarchy).ToList();

        static IEnumerable<MonoBehaviour> Running() =>
            SceneObjects().SelectMany(o => o.components.ToList()).OfType<MonoBehaviour>().Where(b => b.enabled && !b.destroyed);

        internal static void RunFrame()
        {
            frame++;
            // Time comes only from the frame count and ignores Time.timeScale, so WaitForSeconds
            // and InvokeRepeating keep firing at timeScale 0, where Unity's scaled timers stop;
            // only FixedUpdate is skipped then. Frame 1 runs at time 0 and frame 51 at 1.0.
            time = (frame - 1) * (double)FrameTime;
            List<MonoBehaviour> starting;
            while ((starting = Running().Where(b => !b.started).ToList()).Count > 0)
                foreach (var behaviour in starting)
                {
                    behaviour.started = true;
                    Call(behaviour, "Start");
                }
            if (Time.timeScale > 0)
                foreach (var behaviour in Running().Where(b => b.started).ToList()) Call(behaviour, "FixedUpdate");
            foreach (var behaviour in Running().Where(b => b.started).ToList()) Call(behaviour, "Update");
            foreach (var coroutine in coroutines.ToList())
                if (Due(coroutine)) Step(coroutine);
            foreach (var invoke in invokes.ToList())
                if (!invoke.owner.destroyed && time >= invoke.due - 1e-6)
                {
                    invoke.due += invoke.rate;
                    Call(invoke.owner, invoke.method);
                }
            foreach (var coroutine in coroutines.ToList())
                if (coroutine.wait is WaitForEndOfFrame) Step(coroutine);
            foreach (var obj in destroyQueue.ToList()) DestroyNow(obj, true);
            destroyQueue.Clear();
            coroutines.RemoveAll(c => c.done || c.owner.destroyed);
            invokes.RemoveAll(i => i.owner.destroyed);
            if (sceneToLoad != null) LoadScene();
            Input.wasHeld = Input.held;
        }

        /// <summary>
        /// Any yielded value other than these two waits one frame, including a Coroutine, so yield
        /// return StartCoroutine(...) resumes on the next frame here, whereas Unity waits until the
        /// nested routine finishes.
        /// </summary>
        static bool Due(Coroutine c) => c.wait switch
        {
            WaitForEndOfFrame => false,
            WaitForSeconds => time >= c.resumeAt - 1e-6,
            _ => frame > c.frame,
        };

        internal static void Step(Coroutine c)
        {
            if (c.done || c.owner.destroyed) return;
            c.wait = null;
            c.frame = frame;
            if (!c.routine.MoveNext())
            {
                c.done = true;
                return;
            }
            c.wait = c.routine.Current;
            if (c.wait is WaitForSeconds w) c.resumeAt = time + w.seconds;
        }

        static void LoadScene()
        {
            foreach (var obj in objects.Where(o => !o.isAsset && !o.destroyed).ToList()) DestroyNow(obj, true);
            SceneManager.activeScene = sceneToLoad;
            sceneToLoad = null;
            SceneManager.Loaded();
        }

        internal static void DestroyNow(Object obj, bool notify)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (var child in go.transform.children.ToList()) DestroyNow(child.gameObject, notify);
                foreach (var component in go.components.ToList()) DestroyNow(component, notify);
                go.transform.parent?.children.Remove(go.transform);
                objects.Remove(go);
            }
            else if (obj is Component component)
            {
                if (notify) Call(component, "OnDestroy");
                if (!(component is Transform)) component.gameObject.components.Remove(component);
            }
            obj.destroyed = true;
        }

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>
        /// Calls the most derived method of that name, whatever its visibility, as Unity's messages
        /// do; returns false if the script has none.
        /// </summary>
        internal static bool Call(Component target, string name, object value = null)
        {
            if (!(target is MonoBehaviour)) return false;
            var key = (target.GetType(), name);
            if (!methods.TryGetValue(key, out var method))
            {
                for (var type = target.GetType(); method == null && type != typeof(MonoBehaviour); type = type.BaseType)
                    method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
                methods[key] = method;
            }
            if (method == null) return false;
            try
            {
                var result = method.Invoke(target, method.GetParameters().Length == 1 ? new[] { value } : null);
                if (result is IEnumerator routine) ((MonoBehaviour)target).StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                // Unity logs an exception thrown by a script and goes on with the other scripts;
                // here it is rethrown with its own stack trace, which stops the frame and reaches
                // whoever called Host.Frame.
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
            return true;
        }

        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (; type != null && type != typeof(Object); type = type.BaseType)
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((field.IsPublic || field.IsDefined(typeof(SerializeField))) && !field.IsInitOnly && !field.IsDefined(typeof(NonSerializedAttribute)))
                        yield return field;
        }

        /// <summary>
        /// As Unity's serializer does, a null event, list, array or serializable class field gets a
        /// new empty one.
        /// </summary>
        internal static void FillSerialized(Object target)
        {
            foreach (var field in SerializedFields(target.GetType()))
            {
                var type = field.FieldType;
                if (field.GetValue(target) != null || type.IsAbstract || typeof(Object).IsAssignableFrom(type)) continue;
                if (type.IsArray)
                    field.SetValue(target, Array.CreateInstance(type.GetElementType(), 0));
                else if (typeof(UnityEventBase).IsAssignableFrom(type) || typeof(IList).IsAssignableFrom(type) || (type.IsClass && type.IsDefined(typeof(SerializableAttribute)) && type != typeof(string)))
                    field.SetValue(target, Activator.CreateInstance(type));
            }
        }

        /// <summary>
        /// Instantiate: new components with their serialized fields copied, references into the
        /// copied tree pointing at the copies, events new and empty; Awake at once.
        /// </summary>
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            var source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var copy = CloneTree(source, map);
            copy.name = source.name + "(Clone)";
            copy.transform.position = position ?? source.transform.position;
            copy.transform.rotation = rotation ?? source.transform.rotation;
            foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)))
                foreach (var field in SerializedFields(pair.Key.GetType()))
                    field.SetValue(pair.Value, CopyValue(field.GetValue(pair.Key), map));
            var added = map.Values.OfType<Component>().Where(c => !(c is Transform)).ToList();
            foreach (var component in added) FillSerialized(component);
            // Awake runs on every copied component even when the copy or a parent is inactive;
            // Unity holds Awake back until the object becomes active.
            foreach (var component in added) Call(component, "Awake");
            return map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            copy.SetActive(source.activeSelf);
            if (source.transform is RectTransform rect)
            {
                copy.AddComponent<RectTransform>();
                ((RectTransform)copy.transform).CopyRect(rect);
            }
            copy.transform.CopyLocal(source.transform);
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (var component in source.components.Skip(1))
            {
                var clone = (Component)Activator.CreateInstance(component.GetType());
                clone.gameObject = copy;
                copy.components.Add(clone);
                map[component] = clone;
            }
            foreach (var child in source.transform.children.ToList())
                CloneTree(child.gameObject, map).transform.SetParent(copy.transform, false);
            return copy;
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case Object obj:
                    return map.TryGetValue(obj, out var mapped) ? mapped : obj;
                case UnityEventBase e:
                    // A copied event is new and empty, so listeners stored on the original's
                    // events are lost, while Unity's Instantiate copies the persistent ones.
                    return Activator.CreateInstance(e.GetType());
                case Array array:
                    var newArray = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (int i = 0; i < array.Length; i++) newArray.SetValue(CopyValue(array.GetValue(i), map), i);
                    return newArray;
                case IList list:
                    var newList = (IList)Activator.CreateInstance(list.GetType());
                    foreach (var item in list) newList.Add(CopyValue(item, map));
                    return newList;
                default:
                    // Other values are shared, not copied: a serializable class instance, alone or
                    // inside a list, ends up referenced by both original and clone, whereas
                    // Unity's Instantiate gives the clone its own copy.
                    return value;
            }
        }
    }

    /// <summary>
    /// The player's part, done by hand: runs frames, sets the mouse, the touches and the screen,
    /// sends pointer events, marks prefab assets, and clears everything between runs.
    /// </summary>
    public static class Host
    {
        /// <summary>Runs frames of 0.02 s each.</summary>
        public static void Frame(int count = 1)
        {
            for (int i = 0; i < count; i++) Engine.RunFrame();
        }

        public static void Mouse(float x, float y, bool held)
        {
            Input.mouse = new Vector3(x, y, 0);
            Input.held = held;
        }

        public static void Touches(params Touch[] touches) => Input.touchList = touches;

        public static void ScreenSize(int width, int height)
        {
            Screen.display = new Resolution { width = width, height = height };
            Screen.width = width;
            Screen.height = height;
        }

        /// <summary>An asset gets no Start or Update and stays through scene loads; its clones are scene objects.</summary>
        public static void MarkAsPrefab(GameObject prefab)
        {
            foreach (var obj in prefab.Tree()) obj.isAsset = true;
        }

        public static void PointerDown(GameObject target) => Pointer<EventSystems.IPointerDownHandler>(target, h => h.OnPointerDown(new EventSystems.PointerEventData()));
        public static void PointerUp(GameObject target) => Pointer<EventSystems.IPointerUpHandler>(target, h => h.OnPointerUp(new EventSystems.PointerEventData()));
        public static void PointerExit(GameObject target) => Pointer<EventSystems.IPointerExitHandler>(target, h => h.OnPointerExit(new EventSystems.PointerEventData()));

        /// <summary>As the EventSystem does: the handlers of the nearest object up the hierarchy that has any.</summary>
        static void Pointer<T>(GameObject target, Action<T> send)
        {
            // No raycast is made: the event goes straight to the given object whatever its
            // position, size or visibility, unlike Unity's EventSystem, which first picks the
            // object under the pointer.
            for (var t = target.transform; t != null; t = t.parent)
            {
                var handlers = t.gameObject.components.OfType<T>().ToList();
                if (handlers.Count == 0) continue;
                handlers.ForEach(send);
                return;
            }
        }

        public static void Clear()
        {
            foreach (var obj in Engine.objects.ToList()) Engine.DestroyNow(obj, false);
            Engine.objects.Clear();
            Engine.coroutines.Clear();
            Engine.invokes.Clear();
            Engine.destroyQueue.Clear();
            Engine.sceneToLoad = null;
            Engine.frame = 0;
            Engine.time = 0;
            Time.timeScale = 1;
            Input.held = Input.wasHeld = false;
            Input.mouse = Vector3.zero;
            Input.touchList = new Touch[0];
            ScreenSize(1080, 1920);
            Screen.sleepTimeout = SleepTimeout.SystemSetting;
            Shader.vectors.Clear();
            Shader.floats.Clear();
            SceneManager.activeScene = "";
            Application.Reset();
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object wait;
        internal int frame;
        internal double resumeAt;
        internal bool done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }
}
