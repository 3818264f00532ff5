// Stand-in for the Unity engine: only the members that the game's scripts call, and the engine's
// own part (class Engine) that the host drives: the loaded scene, its frames and scene loads.
// It renders nothing and simulates no physics; the host sends the contacts.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public static readonly List<GameObject> scene = new List<GameObject>();
        public static readonly Dictionary<string, int> prefs = new Dictionary<string, int>();
        public static bool quit;
        internal static int level;
        internal static int? pending;
        internal static double clock;
        internal static readonly List<(MonoBehaviour script, string method, double due)> invokes = new List<(MonoBehaviour, string, double)>();
        static readonly Dictionary<int, Action> builders = new Dictionary<int, Action>();

        public static void Register(int level, Action build)
        {
            builders[level] = build;
        }

        /// <summary>A fresh run: nothing saved, normal speed, sound on, scene 0 loaded.</summary>
        public static void Boot()
        {
            prefs.Clear();
            Time.timeScale = 1;
            AudioListener.pause = false;
            quit = false;
            Load(0);
        }

        static void Load(int n)
        {
            scene.Clear();
            invokes.Clear();
            pending = null;
            level = n;
            builders[n]();
        }

        /// <summary>
        /// One frame of step seconds: Start for new scripts, Update, the Invokes that came due on
        /// scaled time, LateUpdate, then a pending scene load. Returns whether a scene was loaded.
        /// </summary>
        public static bool Frame(float step)
        {
            Time.deltaTime = step * Time.timeScale;
            clock += Time.deltaTime;
            var scripts = scene.Where(g => g.activeSelf).SelectMany(g => g.GetComponents<MonoBehaviour>()).ToList();
            foreach (var s in scripts.Where(s => !s.started))
            {
                s.started = true;
                s.Call("Start");
            }
            scripts.ForEach(s => s.Call("Update"));
            foreach (var i in invokes.Where(i => i.due <= clock).OrderBy(i => i.due).ToList())
            {
                invokes.Remove(i);
                i.script.Call(i.method);
            }
            scripts.ForEach(s => s.Call("LateUpdate"));
            if (pending == null)
            {
                return false;
            }
            Load(pending.Value);
            return true;
        }
    }

    public class Object
    {
        public string name;

        /// <summary>
        /// Unity copies the original with all its components and children; this stub makes a new
        /// object with only the name plus (Clone), the tag, the position and the rotation, and the
        /// original must be a GameObject.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            var source = (GameObject)original;
            var copy = new GameObject(source.name + "(Clone)") { tag = source.tag };
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        /// <summary>
        /// Unity destroys at the end of the frame and also removes a component passed to it; here a
        /// GameObject leaves the scene list at once and any other object is ignored.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject gameObject)
            {
                Engine.scene.Remove(gameObject);
            }
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            AddComponent(typeof(Transform));
            Engine.scene.Add(this);
        }

        public bool activeSelf { get; private set; } = true;
        public Transform transform => GetComponent<Transform>();

        /// <summary>
        /// This only sets the flag; Unity also sends OnEnable or OnDisable and deactivates the
        /// children.
        /// </summary>
        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public Component GetComponent(Type type) => components.Find(type.IsInstanceOfType);
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        /// <summary>
        /// Unity calls Awake on a new script at once; no Awake is called here.
        /// </summary>
        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        /// <summary>Calls the method of that name, private ones too, on each script here.</summary>
        public void SendMessage(string methodName, object value)
        {
            // A script without the method is skipped silently, whereas Unity's SendMessage by
            // default logs an error when no script receives the message.
            foreach (var script in GetComponents<MonoBehaviour>())
            {
                script.Call(methodName, value);
            }
        }

        public static GameObject Find(string name) => Engine.scene.Find(g => g.activeSelf && g.name == name);
        public static GameObject FindGameObjectWithTag(string tag) => Engine.scene.Find(g => g.activeSelf && g.tag == tag);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add((this, methodName, Engine.clock + time));
        }

        public void CancelInvoke(string methodName)
        {
            Engine.invokes.RemoveAll(i => i.script == this && i.method == methodName);
        }

        public static void print(object message)
        {
            Console.WriteLine(message);
        }

        internal void Call(string methodName, params object[] args)
        {
            GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation;
    }

    public class Camera : Component
    {
        public float depth;
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
    }

    public class Collider : Component
    {
    }

    public class Collision
    {
        public GameObject gameObject;
    }

    public class Sprite : Object
    {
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

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            t = Math.Clamp(t, 0f, 1f);
            return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
        }
    }

    public struct Quaternion
    {
        public float x, y, z, w;
    }

    public static class PlayerPrefs
    {
        public static int GetInt(string key) => Engine.prefs.TryGetValue(key, out var value) ? value : 0;

        public static void SetInt(string key, int value)
        {
            Engine.prefs[key] = value;
        }
    }

    public static class AudioListener
    {
        public static bool pause;
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime;
    }

    public static class Application
    {
        public static int loadedLevel => Engine.level;

        /// <summary>The scene is replaced at the end of the frame.</summary>
        public static void LoadLevel(int index)
        {
            Engine.pending = index;
        }

        public static void Quit()
        {
            Engine.quit = true;
        }

        public static void OpenURL(string url)
        {
            Console.WriteLine("open " + url);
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

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }

    public class Button : Component
    {
        public bool interactable = true;
    }

    public class Slider : Component
    {
        public float value;
    }
}
