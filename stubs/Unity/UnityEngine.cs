// Stand-in for the Unity engine (UnityEngine): the object model, the life cycle and the small
// services that the game's scripts call, in one process. Engine.Frame is the frame loop that Unity
// itself runs; the start (example/) and the tests call it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static implicit operator bool(Object obj) => obj != null && !obj.destroyed;

        /// <summary>
        /// This stub destroys the object at once, while Unity waits until the end of the current
        /// frame.
        /// </summary>
        public static void Destroy(Object obj) => obj?.Kill();

        public static void DontDestroyOnLoad(Object target)
        {
            Transform root = (target as GameObject ?? ((Component)target).gameObject).transform;
            while (root.parent != null) root = root.parent;
            root.gameObject.kept = true;
        }

        /// <summary>
        /// The result follows creation order in this stub, while Unity promises no order, and
        /// Program.Call takes the first match.
        /// </summary>
        public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object =>
            Engine.live.OfType<T>().Where(o => includeInactive || (o as GameObject ?? ((Component)(Object)o).gameObject).activeInHierarchy).ToArray();

        internal virtual void Kill()
        {
            destroyed = true;
            Engine.live.Remove(this);
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        bool active = true;
        internal bool kept;
        readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this, name = name };
            scene = SceneManager.GetActiveScene();
            Engine.live.Add(this);
        }

        public Transform transform { get; }
        public Scene scene { get; }
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>Showing an object wakes the components that were added while it was hidden.</summary>
        public void SetActive(bool value)
        {
            // No OnEnable or OnDisable is sent in this stub, unlike Unity.
            active = value;
            if (activeInHierarchy) Wake();
        }

        void Wake()
        {
            foreach (Component component in components.Where(c => !c.awoken).ToList())
            {
                component.awoken = true;
                Engine.Call(component, "Awake");
            }
            foreach (Transform child in transform) if (child.gameObject.active) child.gameObject.Wake();
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// <summary>Awake runs at once when the object is active, else when it is shown.</summary>
        public Component AddComponent(Type componentType)
        {
            var component = (Component)Activator.CreateInstance(componentType);
            component.gameObject = this;
            component.name = name;
            components.Add(component);
            Engine.live.Add(component);
            if (activeInHierarchy) Wake();
            return component;
        }

        internal void RemoveComponent(Component component) => components.Remove(component);

        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) =>
            Engine.live.OfType<GameObject>().FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);

        /// <summary>
        /// No OnDestroy is sent in this stub, unlike Unity.
        /// </summary>
        internal override void Kill()
        {
            base.Kill();
            foreach (Component component in components.ToList()) component.Kill();
            foreach (Transform child in transform) child.gameObject.Kill();
            transform.SetParent(null);
        }
    }

    public class Component : Object
    {
        internal bool awoken;
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal override void Kill()
        {
            base.Kill();
            gameObject.RemoveComponent(this);
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        /// <summary>Runs the routine to its end at once.</summary>
        public void StartCoroutine(IEnumerator routine)
        {
            while (routine.MoveNext())
            {
                if (routine.Current is IEnumerator nested) StartCoroutine(nested);
            }
        }
    }

    public class Transform : Component, IEnumerable
    {
        readonly List<Transform> children = new List<Transform>();
        public Vector3 position;

        public Transform parent { get; private set; }
        public int childCount => children.Count;

        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }

        public Transform GetChild(int index) => children[index];
        public int GetSiblingIndex() => parent == null ? 0 : parent.children.IndexOf(this);
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }

    /// <summary>The frame loop, as Unity runs it.</summary>
    public static class Engine
    {
        internal static List<Object> live = new List<Object>();

        /// <summary>
        /// Start once for each live, active behaviour in the order added, then Update, then the clock.
        /// </summary>
        public static void Frame()
        {
            List<MonoBehaviour> behaviours = live.OfType<MonoBehaviour>().ToList();
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (behaviour && !behaviour.started && behaviour.gameObject.activeInHierarchy)
                {
                    behaviour.started = true;
                    Call(behaviour, "Start");
                }
            }
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (behaviour && behaviour.gameObject.activeInHierarchy) Call(behaviour, "Update");
            }
            Time.time += Time.deltaTime * Time.timeScale;
        }

        /// <summary>Calls a message such as Awake; an exception is logged, as Unity's console does.</summary>
        internal static void Call(Component target, string message)
        {
            // A Start or Awake that returns IEnumerator is invoked, but its body never runs here,
            // while Unity runs it as a coroutine.
            MethodInfo method = target.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            try
            {
                method?.Invoke(target, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }
    }

    public static class Time
    {
        public static float timeScale = 1f;
        /// <summary>
        /// This is fixed in this stub, while Unity measures each frame's length.
        /// </summary>
        public static float deltaTime = 0.02f;
        public static float time;
    }

    public static class Mathf
    {
        public static float Round(float f) => MathF.Round(f);

        public static float PingPong(float t, float length)
        {
            t -= MathF.Floor(t / (length * 2)) * length * 2;
            return length - MathF.Abs(t - length);
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        public static void LogException(Exception exception) =>
            Console.WriteLine(exception.GetType().Name + ": " + exception.Message + Environment.NewLine + exception.StackTrace);
    }

    public enum RuntimePlatform { IPhonePlayer, Android }

    public static class Application
    {
        /// <summary>Android, the game's target; a test may set another.</summary>
        public static RuntimePlatform platform = RuntimePlatform.Android;
        public static int targetFrameRate;

        /// <summary>
        /// This stub only prints the address, while Unity opens it.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("Application.OpenURL: " + url);
    }

    public class HideInInspector : Attribute
    {
    }

    public class AsyncOperation
    {
    }

    public class AudioSource : Component
    {
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class Animator : Component
    {
        public void SetTrigger(string name) => Console.WriteLine("Animator " + gameObject.name + ": SetTrigger " + name);
    }

    /// <summary>No screen here: screen and world points are the same.</summary>
    public class Camera
    {
        public static Camera main = new Camera();

        public Vector3 ScreenToWorldPoint(Vector3 position) => position;
    }

    public static class Input
    {
        /// <summary>
        /// This is a plain field that tests and commands set, while Unity's is read-only and
        /// follows the real pointer.
        /// </summary>
        public static Vector3 mousePosition;
    }
}
