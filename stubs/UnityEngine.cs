// Stand-in for the Unity engine, which is not on these machines: only the members that the scripts
// call, plus the player loop and key input that the host drives (PlayerLoop).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        /// <summary>
        /// Unlike Unity, which copies the original with its components and children, this makes a
        /// bare object with only a Transform, named as Unity names clones; it returns null unless T
        /// is GameObject.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject clone = new GameObject(original.name + "(Clone)");
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            return clone as T;
        }

        /// <summary>
        /// Takes effect at once, whereas Unity destroys the object only after the current Update
        /// loop.
        /// </summary>
        public static void Destroy(Object obj)
        {
            obj.destroyed = true;
            if (obj is GameObject gameObject)
            {
                gameObject.components.ForEach(component => component.destroyed = true);
                SceneManager.objects.Remove(gameObject);
            }
        }

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            return a is null || a.destroyed ? b is null || b.destroyed : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return this == other as Object;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        /// <summary>
        /// Any string is accepted here; Unity throws when a tag not defined in the project is
        /// assigned.
        /// </summary>
        public string tag = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            SceneManager.objects.Add(this);
        }

        public Transform transform { get; }
        public GameObject gameObject => this;
        public bool activeSelf { get; private set; } = true;

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            // Unity calls Awake and OnEnable during AddComponent on an active object; this stub
            // never calls them.
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Unity's default options log an error when no component has the method; here such a call
        /// does nothing.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToArray())
            {
                behaviour.Call(methodName, value);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;

        // Nothing is parented, so the local position is the position.
        public Vector3 localPosition
        {
            get => position;
            set => position = value;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class Collider2D : Behaviour
    {
    }

    public class AudioSource : Behaviour
    {
        /// <summary>
        /// Any value is kept here, while Unity holds an AudioSource's volume between 0 and 1.
        /// </summary>
        public float volume = 1;
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }

        public bool GetBool(string name)
        {
            return bools.TryGetValue(name, out bool value) && value;
        }
    }

    public class MonoBehaviour : Behaviour
    {
        // An Invoke or InvokeRepeating by method name, or a coroutine waiting to resume.
        class Timer
        {
            public double time;
            public string method;
            public float repeatRate;
            public IEnumerator routine;
        }

        readonly List<Timer> timers = new List<Timer>();
        internal bool started;

        public static void print(object message)
        {
            Debug.Log(message);
        }

        public void StartCoroutine(IEnumerator routine)
        {
            Timer timer = new Timer { routine = routine };
            timers.Add(timer);
            Resume(timer);
        }

        public void Invoke(string methodName, float time)
        {
            InvokeRepeating(methodName, time, 0);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            timers.Add(new Timer { time = PlayerLoop.time + time, method = methodName, repeatRate = repeatRate });
        }

        public void CancelInvoke(string methodName)
        {
            timers.RemoveAll(timer => timer.method == methodName);
        }

        void Resume(Timer timer)
        {
            if (timer.routine.MoveNext())
            {
                timer.time = PlayerLoop.time + ((timer.routine.Current as WaitForSeconds)?.seconds ?? 0);
            }
            else
            {
                timers.Remove(timer);
            }
        }

        internal void RunDue()
        {
            foreach (Timer timer in timers.ToArray())
            {
                if (destroyed || !timers.Contains(timer) || timer.time > PlayerLoop.time + 1e-6)
                {
                    continue;
                }
                if (timer.routine != null)
                {
                    Resume(timer);
                    continue;
                }
                Call(timer.method);
                if (timer.repeatRate > 0)
                {
                    timer.time += timer.repeatRate;
                }
                else
                {
                    timers.Remove(timer);
                }
            }
        }

        internal void Call(string methodName, object value = null)
        {
            MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method != null && !destroyed)
            {
                method.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { value });
            }
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    // The host's part: runs frames of 0.1 s of game time, and taps keys for the next frame.
    public static class PlayerLoop
    {
        internal static double time;

        public static void Run(float seconds)
        {
            for (int frame = 0; frame < Math.Round(seconds / 0.1); frame++)
            {
                // A load that the host asked for between frames completes before the next one.
                SceneManager.LoadPending();
                time += 0.1;
                MonoBehaviour[] live = Live();
                foreach (MonoBehaviour behaviour in live.Where(behaviour => !behaviour.started))
                {
                    behaviour.started = true;
                    behaviour.Call("Start");
                }
                foreach (MonoBehaviour behaviour in live)
                {
                    behaviour.Call("Update");
                }
                foreach (MonoBehaviour behaviour in Live())
                {
                    behaviour.RunDue();
                }
                Input.keys.Clear();
                SceneManager.LoadPending();
            }
        }

        public static void Tap(KeyCode key)
        {
            Input.keys.Add(key);
        }

        static MonoBehaviour[] Live()
        {
            return SceneManager.objects.Where(gameObject => gameObject.activeSelf)
                .SelectMany(gameObject => gameObject.components.OfType<MonoBehaviour>())
                .Where(behaviour => behaviour.enabled).ToArray();
        }
    }

    public enum KeyCode
    {
        F,
        G
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();

        public static bool GetKey(KeyCode key)
        {
            return keys.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return keys.Contains(key);
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
        }
    }

    public struct Quaternion
    {
        public float w;

        public static Quaternion identity => new Quaternion { w = 1 };
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a = 1)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
        }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        // The upper bound is left out.
        public static int Range(int minInclusive, int maxExclusive)
        {
            return random.Next(minInclusive, maxExclusive);
        }
    }

    public static class Gizmos
    {
        public static Color color;

        /// <summary>
        /// Prints a line with the centre, radius and colour, where Unity draws a solid sphere in
        /// the Scene view.
        /// </summary>
        public static void DrawSphere(Vector3 center, float radius)
        {
            Debug.Log("Sphere at " + center + ", radius " + radius.ToString(CultureInfo.InvariantCulture) + ", " + color);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    public enum LoadSceneMode
    {
        Single
    }

    public static class SceneManager
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static Scene active;
        static int? pending;

        public static event Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene()
        {
            return active;
        }

        // Completes at the end of the frame, as in Unity.
        public static void LoadScene(int sceneBuildIndex)
        {
            pending = sceneBuildIndex;
        }

        internal static void LoadPending()
        {
            if (pending == null)
            {
                return;
            }
            Array.ForEach(objects.ToArray(), Object.Destroy);
            active.buildIndex = pending.Value;
            pending = null;
            sceneLoaded?.Invoke(active, LoadSceneMode.Single);
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public class UnityEvent
    {
        event UnityAction calls;

        public void AddListener(UnityAction call)
        {
            calls += call;
        }

        public void Invoke()
        {
            calls?.Invoke();
        }
    }
}

namespace UnityEngine.UI
{
    public class Button : Behaviour
    {
        public Events.UnityEvent onClick = new Events.UnityEvent();
    }
}
