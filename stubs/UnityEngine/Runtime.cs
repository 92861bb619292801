// Stand-in for the Unity engine, written from the scripts' calls: time, input, screen, logging,
// resources, project settings, the camera mapping and the web request. Rendering, physics, audio
// and animation are not rebuilt: their components only keep what the scripts set on them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;

namespace UnityEngine
{
    /// <summary>timeScale scales deltaTime; at 0 no FixedUpdate runs, as in Unity.</summary>
    public static class Time
    {
        public static float timeScale { get; set; } = 1;
        public static float time => (float)Engine.time;
        public static float deltaTime => Engine.FrameTime * timeScale;
        public static float unscaledDeltaTime => Engine.FrameTime;
        public static float fixedDeltaTime => Engine.FrameTime;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    /// <summary>Mouse button 0 only: down and up come from the host's held state between frames.</summary>
    public static class Input
    {
        internal static Vector3 mouse;
        internal static bool held, wasHeld;
        internal static Touch[] touchList = new Touch[0];

        public static Vector3 mousePosition => mouse;
        public static bool GetMouseButton(int button) => button == 0 && held;
        public static bool GetMouseButtonDown(int button) => button == 0 && held && !wasHeld;
        public static bool GetMouseButtonUp(int button) => button == 0 && !held && wasHeld;
        public static bool GetButton(string buttonName) => buttonName == "Fire1" && held;
        public static int touchCount => touchList.Length;
        public static Touch[] touches => (Touch[])touchList.Clone();
        public static Touch GetTouch(int index) => touchList[index];
    }

    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        internal static Resolution display;
        public static int width { get; internal set; }
        public static int height { get; internal set; }
        public static Resolution currentResolution => display;
        public static int sleepTimeout { get; set; }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Application
    {
        public static bool isPlaying => true;
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;

        internal static void Log(string message, LogType type)
        {
            (type == LogType.Log ? Console.Out : Console.Error).WriteLine(type + ": " + message);
            logMessageReceived?.Invoke(message, "", type);
        }

        internal static void Reset() => logMessageReceived = null;
    }

    public static class Debug
    {
        public static void Log(object message) => Application.Log(message?.ToString(), LogType.Log);
        public static void LogWarning(object message) => Application.Log(message?.ToString(), LogType.Warning);
        public static void LogError(object message) => Application.Log(message?.ToString(), LogType.Error);
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public class Sprite : Object { }

    /// <summary>Loads from the Resources folder beside the assemblies: text files as TextAsset, images as a placeholder Sprite.</summary>
    public static class Resources
    {
        public static Object Load(string path)
        {
            var folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            var file = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            if (file == null) return null;
            var extension = Path.GetExtension(file).ToLowerInvariant();
            if (extension == ".png" || extension == ".jpg") return new Sprite { name = Path.GetFileName(path) };
            return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
        }

        public static T Load<T>(string path) where T : Object => Load(path) as T;
    }

    /// <summary>Reads the layers of the project setting ProjectSettings/TagManager.asset beside the assemblies.</summary>
    public static class LayerMask
    {
        static List<string> layers;

        public static int NameToLayer(string layerName)
        {
            if (layers == null)
            {
                var lines = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "ProjectSettings", "TagManager.asset"));
                layers = lines.SkipWhile(l => l.Trim() != "layers:").Skip(1).TakeWhile(l => l.TrimStart().StartsWith("-"))
                    .Select(l => l.Trim().TrimStart('-').Trim()).ToList();
            }
            return layers.IndexOf(layerName);
        }
    }

    public class Camera : Behaviour
    {
        /// <summary>The first camera on an active object tagged MainCamera.</summary>
        public static Camera main => Engine.SceneObjects().Where(o => o.CompareTag("MainCamera")).Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        /// <summary>One unit per pixel, the screen's centre on the camera.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            var p = transform.position;
            return new Vector3(p.x + position.x - Screen.width / 2f, p.y + position.y - Screen.height / 2f, p.z + position.z);
        }
    }

    /// <summary>Draws nothing.</summary>
    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }

    /// <summary>Keeps its globals.</summary>
    public static class Shader
    {
        internal static readonly Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();
        internal static readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public static void SetGlobalVector(string name, Vector4 value) => vectors[name] = value;
        public static void SetGlobalFloat(string name, float value) => floats[name] = value;
        public static Vector4 GetGlobalVector(string name) => vectors.TryGetValue(name, out var v) ? v : default;
        public static float GetGlobalFloat(string name) => floats.TryGetValue(name, out var f) ? f : 0;
    }

    /// <summary>
    /// Downloads the URL when made, through the standard HTTP proxy setting; yielding it resumes the
    /// coroutine on the next frame. A failed download leaves text empty and sets error. It holds
    /// nothing to dispose.
    /// </summary>
    public sealed class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        public string url { get; }
        public string text { get; } = "";
        public string error { get; }

        public WWW(string url)
        {
            this.url = url;
            try
            {
                text = client.GetStringAsync(url).GetAwaiter().GetResult();
            }
            catch (Exception e) when (e is HttpRequestException || e is System.Threading.Tasks.TaskCanceledException)
            {
                error = e.Message;
                Debug.LogError("WWW " + url + ": " + e.Message);
            }
        }

        public void Dispose() { }
    }

    /// <summary>Keeps the parameters set on it.</summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> parameters = new Dictionary<string, bool>();
        public void SetTrigger(string name) => parameters[name] = true;
        public void SetBool(string name, bool value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out var value) && value;
    }

    public class AudioClip : Object { }

    /// <summary>Keeps its pitch, whether it plays, and since when.</summary>
    public class AudioSource : Behaviour
    {
        double playedAt;
        public float pitch { get; set; } = 1;
        public bool isPlaying { get; private set; }
        public float time => isPlaying ? (float)(Engine.time - playedAt) : 0;

        public void Play()
        {
            isPlaying = true;
            playedAt = Engine.time;
        }
    }

    /// <summary>Keeps its state; MovePosition moves the object at once.</summary>
    public class Rigidbody2D : Component
    {
        public bool isKinematic { get; set; }
        public Vector2 velocity { get; set; }
        public float angularVelocity { get; set; }
        public void MovePosition(Vector2 position) => transform.position = new Vector3(position.x, position.y, transform.position.z);
    }

    public class Collider2D : Behaviour { }

    public class BoxCollider2D : Collider2D { }

    /// <summary>What a collision hands the scripts: the other object.</summary>
    public class Collision2D
    {
        public Collision2D(GameObject other) { gameObject = other; }
        public GameObject gameObject { get; }
        public Transform transform => gameObject.transform;
    }
}
