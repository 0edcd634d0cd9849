// Stand-in for the Unity engine (UnityEngine), which does not run on this machine: a small player
// loop that runs the game's scripts for real, with no rendering and no physics. It holds only the
// members that the game's scripts call, plus PlayerLoop for the host program and the tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Base of every engine object. A destroyed object compares equal to null and is false.
    /// </summary>
    public class Object
    {
        public string name;
        internal bool destroyed;

        static bool Dead(Object o) => o is null || o.destroyed;
        public static bool operator ==(Object a, Object b) => Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !Dead(o);

        /// <summary>
        /// Clones a GameObject with its children and components; for a component, returns the clone's
        /// matching component.
        /// </summary>
        public static Object Instantiate(Object original)
        {
            Component component = original as Component;
            GameObject copy = (component ? component.gameObject : (GameObject)original).Clone(null);
            return component ? copy.GetComponent(component.GetType()) : copy;
        }

        public static Object FindObjectOfType(Type type)
        {
            return PlayerLoop.ActiveObjects().SelectMany(g => g.components).FirstOrDefault(type.IsInstanceOfType);
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        /// <summary>
        /// Keeps the root object of what it is given when a scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            // Unity keeps only root objects this way and warns when given a child; this stub
            // climbs to the root and keeps that instead.
            Transform t = (target as GameObject ?? ((Component)target).gameObject).transform;
            while (t.parent)
            {
                t = t.parent;
            }
            t.gameObject.kept = true;
        }

        internal virtual void Destroy()
        {
            destroyed = true;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform;
        internal bool kept;
        internal List<Component> components = new List<Component>();
        bool active = true;

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = AddComponent<Transform>();
            PlayerLoop.roots.Add(this);
        }

        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (!transform.parent || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            // Only the flag changes here; Unity would also call OnEnable or OnDisable and stop the
            // object's coroutines, whereas routines here end only when their owner is destroyed.
            active = value;
        }

        public T AddComponent<T>() where T : Component
        {
            // A script's Awake waits for the next Frame here, where Unity calls it inside
            // AddComponent on an active object.
            T component = (T)Activator.CreateInstance(typeof(T));
            component.gameObject = this;
            // The name is copied once here, unlike Unity, where a component's name is always its
            // GameObject's current name.
            component.name = name;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public Component GetComponent(Type type)
        {
            return components.FirstOrDefault(type.IsInstanceOfType);
        }

        public static GameObject Find(string name)
        {
            // A name is compared whole here, where Unity reads a name holding a slash as a path
            // through the hierarchy.
            return PlayerLoop.ActiveObjects().FirstOrDefault(g => g.name == name);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // A tag that is not defined gives an empty array in this stub, unlike Unity, which
            // throws.
            return PlayerLoop.ActiveObjects().Where(g => g.tag == tag).ToArray();
        }

        internal GameObject Clone(Transform parent)
        {
            GameObject copy = new GameObject(name + (parent ? "" : "(Clone)")) { tag = tag, active = active };
            copy.transform.SetParent(parent);
            copy.transform.position = transform.position;
            copy.transform.localEulerAngles = transform.localEulerAngles;
            foreach (Component component in components.Skip(1))
            {
                copy.components.Add(component.CopyTo(copy));
            }
            foreach (Transform child in transform.children)
            {
                child.gameObject.Clone(copy.transform);
            }
            return copy;
        }

        internal override void Destroy()
        {
            base.Destroy();
            PlayerLoop.roots.Remove(this);
            components.ForEach(c => c.destroyed = true);
            transform.children.ForEach(c => c.gameObject.Destroy());
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        /// <summary>
        /// A copy for the given object, with its fields copied and its lists copied into new lists.
        /// </summary>
        internal Component CopyTo(GameObject owner)
        {
            // Every field is copied, private and non-serialized ones too, and references to
            // objects inside the original still point at the original; Unity's Instantiate copies
            // serialized fields and remaps references within the clone.
            Component copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            for (Type t = GetType(); t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>) && f.GetValue(this) != null)
                    {
                        f.SetValue(copy, Activator.CreateInstance(f.FieldType, f.GetValue(this)));
                    }
                }
            }
            return copy;
        }
    }

    public class Transform : Component
    {
        /// <summary>
        /// Position is stored apart from the parent, so moving a parent moves no child, and
        /// SetParent ignores worldPositionStays; in Unity, position is world space.
        /// </summary>
        public Vector3 position;
        public Vector3 localEulerAngles;
        internal List<Transform> children = new List<Transform>();

        public Transform parent { get; private set; }
        public int childCount => children.Count;

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            if (parent)
            {
                parent.children.Remove(this);
            }
            PlayerLoop.roots.Remove(gameObject);
            parent = newParent;
            if (parent)
            {
                parent.children.Add(this);
            }
            else
            {
                PlayerLoop.roots.Add(gameObject);
            }
        }

        public void Rotate(float x, float y, float z)
        {
            // Angles are added and never wrapped, unlike Unity, which rotates by a quaternion and
            // reports localEulerAngles within 0..360.
            localEulerAngles = localEulerAngles + new Vector3(x, y, z);
        }
    }

    /// <summary>
    /// A script. Awake, Start and Update are its private methods, found by name and called by the
    /// player loop.
    /// </summary>
    public class MonoBehaviour : Component
    {
        public void Invoke(string methodName, float time)
        {
            PlayerLoop.StartRoutine(this, After(time, methodName));
        }

        IEnumerator After(float time, string methodName)
        {
            yield return new WaitForSeconds(time);
            PlayerLoop.Call(this, methodName);
        }

        public void StartCoroutine(string methodName)
        {
            PlayerLoop.StartRoutine(this, (IEnumerator)PlayerLoop.Call(this, methodName));
        }

        public void StartCoroutine(IEnumerator routine)
        {
            PlayerLoop.StartRoutine(this, routine);
        }
    }

    public class AudioSource : Component
    {
        public float volume = 1f;
        public bool isPlaying;

        public void Play()
        {
            Debug.Log("Sound: " + gameObject.name + " plays");
            isPlaying = true;
        }
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1f;
        public bool interactable = true;
        public bool blocksRaycasts = true;
    }

    public struct Vector2
    {
        public float x;
        public float y;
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

        public float this[int index] => index == 0 ? x : index == 1 ? y : z;

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

        public override string ToString() => "(" + x + ", " + y + ", " + z + ")";
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
        public static float Ceil(float f) => MathF.Ceiling(f);

        /// <summary>
        /// The shortest signed angle from current to target, in -180..180.
        /// </summary>
        public static float DeltaAngle(float current, float target)
        {
            float delta = (target - current) % 360f;
            return delta > 180f ? delta - 360f : delta <= -180f ? delta + 360f : delta;
        }
    }

    public static class Time
    {
        /// <summary>
        /// Every frame lasts exactly 1/targetFrameRate seconds, or 1/60 when no rate is set,
        /// instead of the measured time Unity reports.
        /// </summary>
        public static float deltaTime => 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60);
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public enum RuntimePlatform { LinuxPlayer, WindowsPlayer, OSXPlayer, IPhonePlayer, Android }

    public static class Application
    {
        public static int targetFrameRate = -1;
        public static RuntimePlatform platform = OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer : OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;
        public static string persistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "StuntGame");

        public static void OpenURL(string url)
        {
            Console.WriteLine("Opening " + url);
        }
    }

    /// <summary>
    /// Prefabs that the host registered under their path.
    /// </summary>
    public static class Resources
    {
        public static Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public static Object Load(string path, Type type)
        {
            return assets.TryGetValue(path, out Object asset) ? ((GameObject)asset).GetComponent(type) : null;
        }
    }

    /// <summary>
    /// What the host feeds for a frame: mouse button 0 held and the "Mouse X" axis.
    /// </summary>
    public static class Input
    {
        public static bool mouseHeld;
        public static float mouseX;

        public static bool GetMouseButton(int button) => button == 0 && mouseHeld;
        /// <summary>
        /// An axis other than Mouse X gives 0 here, where Unity throws for an axis not set up in
        /// the input settings.
        /// </summary>
        public static float GetAxis(string axisName) => axisName == "Mouse X" ? mouseX : 0f;
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class AsyncOperation
    {
        public bool isDone;
    }

    /// <summary>
    /// For the host and the tests only: runs the frames and clears the world.
    /// </summary>
    public static class PlayerLoop
    {
        public static readonly List<GameObject> roots = new List<GameObject>();
        internal static double time;
        static readonly List<(Object owner, IEnumerator body, Func<bool> ready)> routines = new List<(Object, IEnumerator, Func<bool>)>();
        static readonly HashSet<MonoBehaviour> awoken = new HashSet<MonoBehaviour>();
        static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();

        /// <summary>
        /// Every object active in the hierarchy, parents before their children.
        /// </summary>
        internal static IEnumerable<GameObject> ActiveObjects()
        {
            return roots.ToList().SelectMany(r => Tree(r.transform));
        }

        static IEnumerable<GameObject> Tree(Transform t)
        {
            return t.gameObject.activeSelf ? new[] { t.gameObject }.Concat(t.children.ToList().SelectMany(Tree)) : Enumerable.Empty<GameObject>();
        }

        internal static object Call(object target, string method)
        {
            return target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)?.Invoke(target, null);
        }

        /// <summary>
        /// Runs a routine to its first yield now, and on from there in the frames, while its owner lives.
        /// </summary>
        internal static void StartRoutine(Object owner, IEnumerator body)
        {
            routines.Add((owner, body, null));
            Step(routines.Count - 1);
        }

        static void Step(int index)
        {
            (Object owner, IEnumerator body, _) = routines[index];
            if (!body.MoveNext())
            {
                routines[index] = (null, body, null);
                return;
            }
            double from = time;
            Func<bool> ready = () => true;
            if (body.Current is WaitForSeconds wait)
            {
                ready = () => time >= from + wait.seconds - 1e-6;
            }
            else if (body.Current is AsyncOperation operation)
            {
                ready = () => operation.isDone;
            }
            routines[index] = (owner, body, ready);
        }

        /// <summary>
        /// One frame: a pending scene load, then Awake, Start and Update of the active scripts, then
        /// the routines whose wait is over.
        /// </summary>
        public static void Frame()
        {
            time += Time.deltaTime;
            SceneManagement.SceneManager.LoadPending();
            List<MonoBehaviour> scripts = ActiveObjects().SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
            foreach (string step in new[] { "Awake", "Start", "Update" })
            {
                foreach (MonoBehaviour script in scripts.Where(s => s && s.gameObject.activeInHierarchy))
                {
                    if (step == "Update" || (step == "Awake" ? awoken : started).Add(script))
                    {
                        Call(script, step);
                    }
                }
            }
            int count = routines.Count;
            for (int i = 0; i < count; i++)
            {
                if (routines[i].owner && routines[i].ready())
                {
                    Step(i);
                }
            }
            routines.RemoveAll(r => !r.owner);
        }

        /// <summary>
        /// Runs the frames of that many seconds.
        /// </summary>
        public static void Run(float seconds)
        {
            double end = time + seconds;
            while (time < end - 1e-6)
            {
                Frame();
            }
        }

        /// <summary>
        /// Destroys every object and forgets every routine, as at a fresh start.
        /// </summary>
        public static void Clear()
        {
            roots.ToList().ForEach(r => r.Destroy());
            routines.Clear();
            awoken.Clear();
            started.Clear();
            Application.targetFrameRate = -1;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> parameters = new Dictionary<string, float>();

        public bool SetFloat(string name, float value)
        {
            // Always succeeds here, unlike Unity, which returns false for a parameter the mixer
            // does not expose.
            Debug.Log("Mixer: " + name + " = " + value);
            parameters[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value)
        {
            return parameters.TryGetValue(name, out value);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Loads a scene at the next frame: every object not kept by DontDestroyOnLoad is destroyed and
    /// the host's set-up registered under the scene's name builds the new one.
    /// </summary>
    public static class SceneManager
    {
        public static Dictionary<string, Action> setups = new Dictionary<string, Action>();
        static string pending;
        static AsyncOperation operation;

        public static void LoadScene(string sceneName)
        {
            LoadSceneAsync(sceneName);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            pending = sceneName;
            return operation = new AsyncOperation();
        }

        internal static void LoadPending()
        {
            if (pending == null)
            {
                return;
            }
            string scene = pending;
            pending = null;
            PlayerLoop.roots.Where(r => !r.kept).ToList().ForEach(r => r.Destroy());
            // A name with no set-up throws here at the next frame, after the old objects are
            // already gone; Unity logs an error instead.
            setups[scene]();
            operation.isDone = true;
        }
    }
}
