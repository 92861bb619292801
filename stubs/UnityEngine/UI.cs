// Stand-in for the Unity engine, written from the scripts' calls: UI components, events, pointer
// event handlers and scene loading. Nothing is drawn.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public abstract class UnityEventBase { }

    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void Invoke() => System.Array.ForEach(listeners.ToArray(), call => call());
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => listeners.Add(call);
        public void Invoke(T0 arg0) => System.Array.ForEach(listeners.ToArray(), call => call(arg0));
    }
}

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Carries no data in this stub, unlike Unity's PointerEventData, which holds the pointer's
    /// position, button and more.
    /// </summary>
    public class PointerEventData { }

    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerExitHandler { void OnPointerExit(PointerEventData eventData); }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text;
        protected virtual void Awake() { }
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Button : MonoBehaviour
    {
        public UnityEvent onClick = new UnityEvent();
    }

    /// <summary>Its value is clamped to 0..1, and onValueChanged fires only when it changes.</summary>
    public class Slider : MonoBehaviour
    {
        public class SliderEvent : UnityEvent<float> { }

        [SerializeField] float m_Value;
        public SliderEvent onValueChanged = new SliderEvent();

        public float value
        {
            get => m_Value;
            set
            {
                // The range here is fixed at 0..1; Unity's Slider clamps to its
                // minValue..maxValue, which default to 0 and 1.
                float clamped = Mathf.Clamp01(value);
                if (clamped == m_Value) return;
                m_Value = clamped;
                onValueChanged.Invoke(clamped);
            }
        }
    }

    public class LayoutElement : MonoBehaviour
    {
        public float preferredHeight;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public enum LoadSceneMode { Single, Additive }

    /// <summary>Scenes are not written here: a load destroys the scene's objects at the end of the frame and records the name.</summary>
    public static class SceneManager
    {
        internal static string activeScene = "";
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static void LoadScene(string sceneName) => Engine.sceneToLoad = sceneName;
        public static Scene GetActiveScene() => new Scene { name = activeScene };
        internal static void Loaded() => sceneLoaded?.Invoke(GetActiveScene(), LoadSceneMode.Single);
    }
}
