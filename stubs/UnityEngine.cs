// Stand-in for the game engine's scripting API (namespace UnityEngine), not the engine itself:
// only the types and members that src/ and the example call. It runs frames of simulated time,
// calls the scripts' messages and coroutines, and records what the player would hear or see.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        /// <summary>Copies a prefab (a GameObject kept outside the scene) into the scene.</summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            var prefab = (GameObject)original;
            var copy = new GameObject(prefab.name) { tag = prefab.tag };
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (var component in prefab.components.Skip(1))
            {
                var clone = (Component)component.MemberwiseClone();
                clone.gameObject = copy;
                copy.components.Add(clone);
            }
            return copy;
        }

        /// <summary>Takes the object out of the scene at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            Scene.destroyed.Add((GameObject)obj);
        }
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;

        /// <summary>A new object is in the scene; Scene.Prefab takes it out to be copied.</summary>
        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Scene.Objects.Add(this);
        }

        public bool activeInHierarchy =>
            activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public GameObject gameObject => this;
        public AudioSource audio => GetComponent<AudioSource>();
        public Animation animation => GetComponent<Animation>();
        public Collider collider => GetComponent<Collider>();
        public Light light => GetComponent<Light>();

        public void SetActive(bool value) { activeSelf = value; }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        /// <summary>Calls the named method, private ones too, on every script of this object.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (var script in components.OfType<MonoBehaviour>().ToList())
                script.Call(methodName, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public override string name => gameObject.name;
        public string tag => gameObject.tag;
        public Transform transform => gameObject.transform;
        public AudioSource audio => gameObject.audio;
        public Animation animation => gameObject.animation;
        public Collider collider => gameObject.collider;
        public Light light => gameObject.light;
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public void StartCoroutine(IEnumerator routine)
        {
            Scene.Resume(this, routine);
        }

        /// <summary>A message method that returns IEnumerator runs as a coroutine.</summary>
        internal void Call(string methodName, object value = null)
        {
            var method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null) return;
            object result;
            try
            {
                result = method.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { value });
            }
            catch (TargetInvocationException e)
            {
                // As the engine does, the error is logged and the frame goes on.
                Scene.Record("error " + e.InnerException.GetType().Name + " in " + GetType().Name + "." + methodName);
                return;
            }
            if (result is IEnumerator routine) StartCoroutine(routine);
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation;
        public Transform parent;
    }

    public class TextMesh : Component
    {
        public string text;
    }

    public class Collider : Behaviour { }

    public class Light : Behaviour { }

    /// <summary>Plays only while its object is active, as in the engine.</summary>
    public class AudioSource : Component
    {
        public void Play() { if (gameObject.activeInHierarchy) Scene.Record("sound " + name); }
    }

    public class Animation : Component
    {
        public void Play() { if (gameObject.activeInHierarchy) Scene.Record("animation " + name); }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator *(Vector3 v, float f) => new Vector3(v.x * f, v.y * f, v.z * f);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
        public override string ToString() => "(" + x + ", " + y + ", " + z + ")";
    }

    public struct Quaternion { }

    public struct RaycastHit
    {
        public Collider collider;
    }

    public static class Physics
    {
        /// <summary>
        /// The nearest active object ahead whose collider is enabled; each collider is a sphere of
        /// radius 0.5 around its object's position.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            float nearest = float.PositiveInfinity;
            var unit = direction * (1 / (float)Math.Sqrt(Vector3.Dot(direction, direction)));
            foreach (var o in Scene.Objects)
            {
                var c = o.collider;
                if (c == null || !c.enabled || !o.activeInHierarchy) continue;
                var toCentre = o.transform.position - origin;
                float along = Vector3.Dot(toCentre, unit);
                if (along < 0 || along >= nearest || Vector3.Dot(toCentre, toCentre) - along * along > 0.25f) continue;
                nearest = along;
                hitInfo.collider = c;
            }
            return hitInfo.collider != null;
        }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        /// <summary>The upper bound is excluded.</summary>
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Time
    {
        public static float time => (float)Scene.now;
        public static float timeSinceLevelLoad => (float)(Scene.now - Scene.levelLoaded);
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public enum KeyCode { None, Escape }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => key == Scene.keyDown;
    }

    public static class Application
    {
        public static void Quit()
        {
            Scene.Record("quit");
            Scene.QuitRequested = true;
        }

        public static void LoadLevel(int index)
        {
            Scene.Record("load level " + index);
            Scene.loadRequested = true;
        }

        public static void OpenURL(string url) { Scene.Record("open " + url); }
    }

    /// <summary>
    /// The host's part of the stand-in: the objects of the scene, the frames and the record of
    /// what was played, opened and asked for.
    /// </summary>
    public static class Scene
    {
        public const double FrameTime = 0.1;
        public static readonly List<GameObject> Objects = new List<GameObject>();
        public static readonly List<string> Events = new List<string>();
        public static bool QuitRequested;
        internal static double now, levelLoaded;
        internal static KeyCode keyDown, keyPressed;
        internal static bool loadRequested;
        internal static readonly List<GameObject> destroyed = new List<GameObject>();
        static readonly List<(MonoBehaviour owner, IEnumerator routine, double wake)> routines =
            new List<(MonoBehaviour, IEnumerator, double)>();
        static Action buildLevel0;

        /// <summary>Starts afresh with level 0, built again by the same builder on LoadLevel.</summary>
        public static void Open(Action level0)
        {
            Events.Clear(); destroyed.Clear();
            now = levelLoaded = 0;
            keyPressed = KeyCode.None;
            QuitRequested = loadRequested = false;
            buildLevel0 = level0;
            Load();
        }

        /// <summary>Takes a new object out of the scene, to be copied by Instantiate.</summary>
        public static GameObject Prefab(GameObject o)
        {
            Objects.Remove(o);
            return o;
        }

        public static void Press(KeyCode key) { keyPressed = key; }

        public static void Record(string e) { Events.Add(e); }

        /// <summary>Runs one frame; true when it loaded a level at its end.</summary>
        public static bool Frame()
        {
            now += FrameTime;
            keyDown = keyPressed;
            keyPressed = KeyCode.None;
            foreach (var s in Scripts().Where(s => !s.awoken && s.gameObject.activeInHierarchy)) { s.awoken = true; s.Call("Awake"); }
            foreach (var s in Scripts().Where(s => !s.started && s.gameObject.activeInHierarchy)) { s.started = true; s.Call("Start"); }
            foreach (var s in Scripts().Where(s => s.started && s.gameObject.activeInHierarchy)) s.Call("Update");
            foreach (var r in routines.ToList())
            {
                routines.Remove(r);
                var o = r.owner.gameObject;
                if (!Objects.Contains(o) || !o.activeInHierarchy) continue;
                if (r.wake > now + 1e-6) routines.Add(r);
                else Resume(r.owner, r.routine);
            }
            foreach (var o in destroyed) Objects.Remove(o);
            destroyed.Clear();
            keyDown = KeyCode.None;
            if (!loadRequested) return false;
            loadRequested = false;
            Load();
            return true;
        }

        static void Load()
        {
            Objects.Clear();
            routines.Clear();
            levelLoaded = now;
            buildLevel0();
        }

        /// <summary>Runs a coroutine to its next yield.</summary>
        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            bool more;
            try { more = routine.MoveNext(); }
            catch (Exception e) { Record("error " + e.GetType().Name + " in " + owner.GetType().Name); return; }
            if (more) routines.Add((owner, routine, now + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
        }

        // Each pass reads the scene afresh (in creation order), so an earlier script may hide a
        // later one before it runs.
        static IEnumerable<MonoBehaviour> Scripts() =>
            Objects.ToList().SelectMany(o => o.components.OfType<MonoBehaviour>().ToList());
    }
}
