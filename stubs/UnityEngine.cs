// Stand-in for the Unity engine: not Unity, only the members that the game's scripts call, and a frame loop
// (Engine) that the host drives. Objects, components, Awake/Start/Update, coroutines, Invoke, time, PlayerPrefs,
// scene loads and UI types behave as in Unity as far as the scripts can tell; nothing is rendered.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public string name;

        static bool Live(Object o) => !(o is null) && !o.destroyed;
        public static implicit operator bool(Object o) => Live(o);
        // As in Unity, a destroyed object equals null.
        public static bool operator ==(Object a, Object b) => Live(a) || Live(b) ? ReferenceEquals(a, b) : true;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => base.Equals(o);
        public override int GetHashCode() => base.GetHashCode();

        public static void Destroy(Object obj)
        {
            // Destruction is immediate here, children included; Unity destroys the object at the
            // end of the current frame.
            if (obj is GameObject go) go.Kill();
            else obj.destroyed = true;
        }

        public static void DontDestroyOnLoad(Object target) => ((target as Component)?.gameObject ?? (GameObject)target).kept = true;
    }

    public class GameObject : Object
    {
        internal static List<GameObject> all = new List<GameObject>();
        internal List<Component> components = new List<Component>();
        internal bool kept;
        bool active = true;
        public string tag = "Untagged";
        public Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this, name = name };
            components.Add(transform);
            all.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this, name = name };
            components.Add(component);
            // Only Awake is sent here; Unity would also send OnEnable to an enabled behaviour.
            if (activeInHierarchy) Engine.Wake(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public void SetActive(bool value)
        {
            active = value;
            // Activation sends Awake to behaviours not yet awoken but no OnEnable, and
            // deactivation sends no OnDisable, unlike Unity.
            if (activeInHierarchy) Engine.WakeAll(this);
        }

        public void SendMessage(string methodName, object value)
        {
            // A method that no behaviour has is skipped silently; Unity's SendMessage logs an
            // error by default when nothing receives it.
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList()) Engine.Send(behaviour, methodName, value);
        }

        public static GameObject Find(string name) => all.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

        internal void Kill()
        {
            destroyed = true;
            all.Remove(this);
            components.ForEach(c => c.destroyed = true);
            transform.children.ToList().ForEach(child => child.gameObject.Kill());
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class Transform : Component, IEnumerable
    {
        internal List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Transform parent
        {
            get => parentTransform;
            set { parentTransform?.children.Remove(this); parentTransform = value; value?.children.Add(this); }
        }

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
        public Transform Find(string n) => children.FirstOrDefault(c => c.gameObject.name == n);
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>(false).FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> found = new List<T>();
            if (includeInactive || gameObject.activeInHierarchy)
            {
                found.AddRange(gameObject.components.OfType<T>());
                foreach (Transform child in children) found.AddRange(child.GetComponentsInChildren<T>(includeInactive));
            }
            return found.ToArray();
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal string name;
        internal IEnumerator routine;
        internal double until;
        internal bool realtime, done;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartRoutine(this, routine, null);
        public Coroutine StartCoroutine(string methodName, object value = null) =>
            Engine.StartRoutine(this, (IEnumerator)Engine.Call(this, methodName, value), methodName);

        public void StopCoroutine(string methodName) =>
            Engine.routines.Where(r => r.owner == this && r.name == methodName).ToList().ForEach(r => r.done = true);

        public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Engine.time + time));
    }

    /// <summary>The host's handle on the stand-in's frame loop: Unity runs its own, which scripts never see.</summary>
    public static class Engine
    {
        public const float Step = 0.02f;
        internal static double time, realtime;
        internal static List<Coroutine> routines = new List<Coroutine>();
        internal static List<(MonoBehaviour owner, string method, double due)> invokes = new List<(MonoBehaviour, string, double)>();
        static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>One frame: Start where due, Update, coroutines, Invoke, then a requested scene load.</summary>
        public static void Frame()
        {
            time += Step * Time.timeScale;
            realtime += Step;
            Time.deltaTime = Step * Time.timeScale;
            List<MonoBehaviour> behaviours = GameObject.all.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour b in behaviours)
                if (Runs(b) && !b.started) { b.started = true; Send(b, "Start"); }
            foreach (MonoBehaviour b in behaviours)
                if (Runs(b) && b.started) Send(b, "Update");
            foreach (Coroutine r in routines.ToList())
                if (!r.done && (r.realtime ? realtime : time) >= r.until - 1e-6) Resume(r);
            routines.RemoveAll(r => r.done);
            foreach (var call in invokes.Where(i => time >= i.due - 1e-6).ToList())
            {
                invokes.Remove(call);
                if (call.owner) Send(call.owner, call.method);
            }
            SceneManager.LoadPending();
        }

        /// <summary>Lets the given seconds of real time pass, a frame at a time.</summary>
        public static void Pass(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / Step); i++) Frame();
        }

        /// <summary>Destroys every object and pending call, as a fresh start of the player would.</summary>
        public static void Reset()
        {
            GameObject.all.ToList().ForEach(g => g.Kill());
            routines.Clear();
            invokes.Clear();
            Time.timeScale = 1f;
            SceneManager.Reset();
        }

        static bool Runs(MonoBehaviour b) => b && b.enabled && b.gameObject.activeInHierarchy;

        internal static void Wake(Component component)
        {
            if (component is MonoBehaviour b && !b.awoken) { b.awoken = true; Send(b, "Awake"); }
        }

        internal static void WakeAll(GameObject go)
        {
            go.components.ToList().ForEach(Wake);
            foreach (Transform child in go.transform)
                if (child.gameObject.activeSelf) WakeAll(child.gameObject);
        }

        internal static object Call(object target, string method, object value = null)
        {
            Type type = target.GetType();
            if (!methods.TryGetValue((type, method), out MethodInfo info))
                methods[(type, method)] = info = type.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return info?.Invoke(target, info.GetParameters().Length == 0 ? null : new[] { value });
        }

        internal static void Send(object target, string method, object value = null) => Safe(() => Call(target, method, value));

        /// <summary>Runs a call as Unity runs script code: an exception is logged and play goes on.</summary>
        public static bool Safe(Action action)
        {
            try { action(); return true; }
            catch (Exception e)
            {
                Exception cause = (e as TargetInvocationException)?.InnerException ?? e;
                Debug.Log(cause.GetType().Name + ": " + cause.Message);
                return false;
            }
        }

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            Coroutine r = new Coroutine { owner = owner, routine = routine, name = name };
            routines.Add(r);
            Resume(r);
            return r;
        }

        // Runs a coroutine up to its next yield, as Unity does at StartCoroutine and then once its wait is over.
        static void Resume(Coroutine r)
        {
            bool more = false;
            r.done = !r.owner || !r.owner.gameObject.activeInHierarchy || !Safe(() => more = r.routine.MoveNext()) || !more;
            WaitForSeconds wait = r.done ? null : r.routine.Current as WaitForSeconds;
            r.realtime = wait is WaitForSecondsRealtime;
            r.until = (r.realtime ? realtime : time) + (wait?.seconds ?? 0);
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForSecondsRealtime : WaitForSeconds
    {
        public WaitForSecondsRealtime(float time) : base(time) { }
    }

    public static class Time
    {
        public static float timeScale = 1f;
        /// <summary>
        /// Engine.Frame sets this to a fixed 0.02 s times timeScale; in Unity it is the measured
        /// length of the last frame.
        /// </summary>
        public static float deltaTime;
    }

    public static class Mathf
    {
        public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0f, 1f);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    }

    /// <summary>Kept in a file outside the checkout, as Unity keeps them: PLAYERPREFS names it, else ~/.playerprefs.</summary>
    public static class PlayerPrefs
    {
        /// <summary>
        /// Kept in a plain key=value file; Unity uses the platform's own store, such as the
        /// registry on Windows or a plist on macOS.
        /// </summary>
        static readonly string file = Environment.GetEnvironmentVariable("PLAYERPREFS")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".playerprefs");
        static readonly Dictionary<string, int> ints = File.Exists(file)
            ? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0) => ints.TryGetValue(key, out int value) ? value : defaultValue;
        /// <summary>
        /// Every SetInt writes the file at once; Unity writes to disk on PlayerPrefs.Save or when
        /// the application quits.
        /// </summary>
        public static void SetInt(string key, int value) { ints[key] = value; Save(); }
        public static void DeleteAll() { ints.Clear(); Save(); }
        static void Save() => File.WriteAllLines(file, ints.Select(p => p.Key + "=" + p.Value));
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        /// <summary>Raised by Quit after OnApplicationQuit; the host ends the run there.</summary>
        public static event Action quitting;
        public static int loadedLevel => SceneManager.GetActiveScene().buildIndex;
        public static void OpenURL(string url) => Debug.Log("OpenURL " + url);

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            foreach (MonoBehaviour b in GameObject.all.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList())
                Engine.Send(b, "OnApplicationQuit");
            quitting?.Invoke();
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Does nothing here; Unity changes the screen resolution.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen) { }
    }

    public static class Cursor
    {
        /// <summary>
        /// A plain field here; in Unity, setting it shows or hides the cursor.
        /// </summary>
        public static bool visible;
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }
        /// <summary>
        /// An empty body, with no sound and no log, where Unity plays the clip once.
        /// </summary>
        public void PlayOneShot(AudioClip clip) { }

        public void Play()
        {
            if (!isPlaying) Debug.Log("Sound plays: " + gameObject.name);
            isPlaying = true;
        }

        public void Stop()
        {
            if (isPlaying) Debug.Log("Sound stops: " + gameObject.name);
            isPlaying = false;
        }
    }

    public class AudioClip : Object { }
    public class AudioListener : Behaviour { }
    public class Camera : Behaviour { }
    public class Collider : Component { }
    public class Sprite : Object { }

    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public class HideInInspector : Attribute { }
    public class SerializeField : Attribute { }
}

namespace UnityEngine.UI
{
    public class Button : Behaviour
    {
        public bool interactable = true;
        public UnityEvent onClick = new UnityEvent();
    }

    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public float fillAmount = 1f;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public class UnityEvent
    {
        event UnityAction calls;
        public void AddListener(UnityAction call) => calls += call;
        public void Invoke() => calls?.Invoke();
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public enum LoadSceneMode { Single }

    /// <summary>A load happens at the end of the frame: what DontDestroyOnLoad did not keep is destroyed, then
    /// sceneLoaded lets the host build the scene.</summary>
    public static class SceneManager
    {
        static Scene active;
        static int? pending;
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => active;
        public static void LoadScene(int sceneBuildIndex) => pending = sceneBuildIndex;
        /// <summary>
        /// Works the same as LoadScene here and returns nothing; Unity's version returns an
        /// AsyncOperation and loads over several frames.
        /// </summary>
        public static void LoadSceneAsync(int sceneBuildIndex) => pending = sceneBuildIndex;

        internal static void LoadPending()
        {
            if (pending is not int index) return;
            pending = null;
            GameObject.all.Where(g => g.transform.parent == null && !g.kept).ToList().ForEach(g => g.Kill());
            active = new Scene { buildIndex = index };
            sceneLoaded?.Invoke(active, LoadSceneMode.Single);
        }

        internal static void Reset()
        {
            pending = null;
            active = new Scene { buildIndex = -1 };
        }
    }
}

namespace UnityEngine.Advertisements
{
    /// <summary>Only so that the scripts' using of this namespace compiles; nothing of it is called.</summary>
    public static class Advertisement { }
}
