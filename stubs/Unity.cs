// Stand-in for the Unity engine, which can't run here. It holds only the members the game calls,
// plus the part of the engine that lets them run: the frame loop (Engine) that a host program
// drives. Components keep what is set on them; there is no rendering, sound or physics.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
#pragma warning disable CS0660, CS0661

namespace UnityEngine
{
    /// <summary>
    /// The host's side: scene objects, the frame loop, coroutines, delayed calls and scene loads.
    /// </summary>
    public static class Engine
    {
        public static readonly List<GameObject> objects = new();
        /// <summary>
        /// Builds a scene by name; called at the end of the frame in which LoadScene was asked.
        /// </summary>
        public static Action<string> loadScene;
        private static readonly List<(MonoBehaviour owner, IEnumerator routine, float resumeAt, int frame)> _routines = new();
        private static readonly List<(Object owner, float at, Action action)> _timers = new();
        private static readonly Dictionary<(Type, string), MethodInfo> _methods = new();

        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            Time.frameCount++;
            Input.BeginFrame();
            Awaken();
            foreach (MonoBehaviour behaviour in Behaviours(true))
            {
                if (!behaviour.started && behaviour.awoken && behaviour.gameObject.activeInHierarchy)
                {
                    behaviour.started = true;
                    Call(behaviour, "Start");
                }
            }
            foreach (MonoBehaviour behaviour in Behaviours(true))
            {
                if (behaviour.started && behaviour.enabled && behaviour.gameObject.activeInHierarchy)
                {
                    Call(behaviour, "Update");
                }
            }
            foreach (var timer in _timers.Where(t => t.at <= Time.time).ToList())
            {
                _timers.Remove(timer);
                if (timer.owner) timer.action();
            }
            foreach (var entry in _routines.ToList())
            {
                if (entry.frame == Time.frameCount || entry.resumeAt > Time.time) continue;
                _routines.Remove(entry);
                Step(entry.owner, entry.routine);
            }
            string scene = SceneManagement.SceneManager.pendingScene;
            if (scene != null)
            {
                Clear();
                SceneManagement.SceneManager.Activate(scene);
                loadScene?.Invoke(scene);
                Awaken();
            }
        }

        /// <summary>
        /// Calls Awake once on each behaviour of an active object, as a scene load does.
        /// </summary>
        private static void Awaken()
        {
            foreach (MonoBehaviour behaviour in Behaviours(false))
            {
                if (!behaviour.awoken && behaviour.gameObject.activeInHierarchy)
                {
                    behaviour.awoken = true;
                    Call(behaviour, "Awake");
                }
            }
        }

        /// <summary>
        /// Drops every scene object with its coroutines and delayed calls.
        /// </summary>
        public static void Clear()
        {
            objects.ForEach(o => o.destroyed = true);
            objects.Clear();
            _routines.Clear();
            _timers.Clear();
        }

        /// <summary>
        /// Takes an object and its children out of the scene, to be used through Instantiate.
        /// </summary>
        public static GameObject Prefab(GameObject gameObject)
        {
            objects.Remove(gameObject);
            gameObject.transform.children.ForEach(child => Prefab(child.gameObject));
            return gameObject;
        }

        public static object Call(Component target, string method, params object[] args)
        {
            if (!_methods.TryGetValue((target.GetType(), method), out MethodInfo info))
            {
                info = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                _methods[(target.GetType(), method)] = info;
            }
            if (info == null) return null;
            return info.Invoke(target, info.GetParameters().Length == 0 ? null : args);
        }

        internal static void Step(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy || !routine.MoveNext()) return;
            // A yielded IEnumerator counts only as a one-frame wait, unlike Unity, which runs such
            // a nested routine to its end before resuming.
            float wait = routine.Current is WaitForSeconds delay ? delay.seconds : 0;
            _routines.Add((owner, routine, Time.time + wait, Time.frameCount));
        }

        internal static void After(Object owner, float delay, Action action) => _timers.Add((owner, Time.time + delay, action));

        private static List<MonoBehaviour> Behaviours(bool enabledOnly) => objects
            .Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>())
            .Where(b => !enabledOnly || b.enabled).ToList();
    }

    public class Object
    {
        public string name;
        internal bool destroyed;

        public static implicit operator bool(Object obj) => obj != null;
        /// <summary>
        /// A destroyed object equals null, as in Unity.
        /// </summary>
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || (IsGone(a) && IsGone(b));
        public static bool operator !=(Object a, Object b) => !(a == b);
        private static bool IsGone(Object obj) => ReferenceEquals(obj, null) || obj.destroyed || (obj is Component c && c.gameObject.destroyed);

        public static T Instantiate<T>(T original, Transform parent) where T : Object
            => Instantiate(original, parent.position, Quaternion.identity, parent);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent = null) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            GameObject copy = source.Clone(parent);
            copy.transform.position = position;
            if (original is GameObject) return (T)(Object)copy;
            return (T)(Object)copy.components[source.components.IndexOf((Component)(Object)original)];
        }

        public static void Destroy(Object obj, float t = 0)
        {
            if (t > 0)
            {
                Engine.After(obj, t, () => Destroy(obj));
                return;
            }
            // Destruction happens at once, unlike Unity, which defers it until after the current
            // Update loop.
            if (obj is GameObject gameObject)
            {
                Engine.objects.Remove(gameObject);
                gameObject.transform.children.ForEach(child => Destroy(child.gameObject));
            }
            obj.destroyed = true;
        }

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Object
            => Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToArray();
    }

    public sealed class GameObject : Object
    {
        internal List<Component> components = new();
        public string tag = "Untagged";
        private bool _activeSelf = true;
        public Transform transform { get; private set; }
        public bool activeInHierarchy => _activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// A Transform subtype among the types, such as RectTransform, replaces the plain Transform.
        /// </summary>
        public GameObject(string name = "GameObject", params Type[] components)
        {
            this.name = name;
            transform = (Transform)AddComponent(components.FirstOrDefault(typeof(Transform).IsAssignableFrom) ?? typeof(Transform));
            foreach (Type type in components.Where(t => !typeof(Transform).IsAssignableFrom(t))) AddComponent(type);
            Engine.objects.Add(this);
        }

        /// <summary>
        /// Only the flag changes, unlike Unity, which also calls OnEnable or OnDisable.
        /// </summary>
        public void SetActive(bool value) => _activeSelf = value;
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T GetComponentInChildren<T>() where T : class
        {
            T found = GetComponent<T>();
            // Inactive children and an inactive self are searched too, unlike Unity's default,
            // which skips inactive objects.
            foreach (Transform child in transform.children) found ??= child.gameObject.GetComponentInChildren<T>();
            return found;
        }

        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        public static GameObject FindWithTag(string tag) => Engine.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);

        /// <summary>
        /// Calls the method on every MonoBehaviour of an active object; how the host delivers
        /// clicks, triggers and animation events.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            if (!activeInHierarchy) return;
            // A method no behaviour has is skipped silently, unlike Unity's SendMessage, which by
            // default logs an error when nothing receives it.
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList()) Engine.Call(behaviour, methodName, value);
        }

        internal GameObject Clone(Transform parent)
        {
            // Every cloned child also gets "(Clone)" added to its name, unlike Unity, which
            // renames only the root.
            GameObject copy = new(name + "(Clone)") { tag = tag, _activeSelf = _activeSelf };
            // MemberwiseClone leaves fields that point at parts of the original still pointing at
            // the original, unlike Unity, which repoints references within the copied hierarchy.
            copy.components = components.Select(c => c.Clone(copy)).ToList();
            copy.transform = (Transform)copy.components[0];
            copy.transform.children = new();
            copy.transform.parent = parent;
            transform.children.ForEach(child => child.gameObject.Clone(copy.transform));
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() where T : class => gameObject.GetComponentInChildren<T>();

        internal virtual Component Clone(GameObject owner)
        {
            Component copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            return copy;
        }
    }

    public class Transform : Component
    {
        private Transform _parent;
        internal List<Transform> children = new();
        /// <summary>
        /// World position; children do not move with their parent.
        /// </summary>
        public Vector3 position;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get => _parent;
            set
            {
                _parent?.children.Remove(this);
                _parent = value;
                value?.children.Add(this);
            }
        }

        public void Translate(float x, float y, float z) => position += new Vector3(x, y, z);
    }

    public class RectTransform : Transform { }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public void StartCoroutine(string methodName) => StartCoroutine((IEnumerator)Engine.Call(this, methodName));
        public void StartCoroutine(IEnumerator routine) => Engine.Step(this, routine);
        public void Invoke(string methodName, float time) => Engine.After(this, time, () => Engine.Call(this, methodName));

        internal override Component Clone(GameObject owner)
        {
            MonoBehaviour copy = (MonoBehaviour)base.Clone(owner);
            copy.awoken = copy.started = false;
            return copy;
        }
    }

    public class WaitForSeconds
    {
        public readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class ScriptableObject : Object { }
    public class Sprite : Object { }
    public class AudioClip : Object { }
    public class Collider2D : Behaviour { }

    public class TextAsset : Object
    {
        public string text { get; }
        public TextAsset(string text) => this.text = text;
    }

    public class Animator : Behaviour
    {
        public float speed = 1;
        private Dictionary<string, object> _parameters = new();
        public void SetBool(string name, bool value) => _parameters[name] = value;
        public void SetInteger(string name, int value) => _parameters[name] = value;
        /// <summary>
        /// A trigger stays set for the host to read as a bool.
        /// </summary>
        public void SetTrigger(string name) => _parameters[name] = true;
        public bool GetBool(string name) => _parameters.TryGetValue(name, out object value) && (bool)value;
        public int GetInteger(string name) => _parameters.TryGetValue(name, out object value) ? (int)value : 0;

        internal override Component Clone(GameObject owner)
        {
            Animator copy = (Animator)base.Clone(owner);
            copy._parameters = new(_parameters);
            return copy;
        }
    }

    public class SpriteRenderer : Component
    {
        public bool enabled = true;
        public bool flipX;
        public int sortingOrder;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true until Stop, unlike Unity, where it turns false when a clip that
        /// does not loop ends.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; } = true;
        public void Stop() => isPlaying = false;
    }

    /// <summary>
    /// Only three keys exist here, while Unity's KeyCode defines many.
    /// </summary>
    public enum KeyCode { Space = 32, Escape = 27, A = 97 }

    public static class Input
    {
        private static readonly HashSet<KeyCode> _pressed = new(), _down = new();
        /// <summary>
        /// The host presses a key; GetKeyDown sees it during the next frame only.
        /// </summary>
        public static void Press(KeyCode key) => _pressed.Add(key);
        public static bool GetKeyDown(KeyCode key) => _down.Contains(key);

        internal static void BeginFrame()
        {
            _down.Clear();
            _down.UnionWith(_pressed);
            _pressed.Clear();
        }
    }

    public static class Time
    {
        public static float deltaTime, time;
        public static int frameCount;
    }

    public static class Random
    {
        private static readonly System.Random _random = new();
        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (float)_random.NextDouble() * (maxInclusive - minInclusive);
        public static int Range(int minInclusive, int maxExclusive) => _random.Next(minInclusive, maxExclusive);
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
        public static float Sign(float f) => f >= 0 ? 1 : -1;
        public static int FloorToInt(float f) => (int)Math.Floor(f);
        public static float Clamp01(float value) => Math.Clamp(value, 0, 1);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class Gizmos
    {
        public static Color color;
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }

    public static class Screen
    {
        public static int width, height;
        public static bool fullScreen;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }
    }

    public static class Application
    {
        /// <summary>
        /// The folder of the save file, set by the host.
        /// </summary>
        public static string persistentDataPath = ".";
        public static bool quitCalled;
        /// <summary>
        /// The game keeps running and only the flag is set, unlike Unity, where Quit closes the
        /// player.
        /// </summary>
        public static void Quit() => quitCalled = true;
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) => (this.x, this.y) = (x, y);
        public static float SqrMagnitude(Vector2 v) => v.x * v.x + v.y * v.y;

        public static Vector2 Lerp(Vector2 a, Vector2 b, float t)
        {
            t = Mathf.Clamp01(t);
            return new Vector2(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t);
        }

        public static implicit operator Vector3(Vector2 v) => new(v.x, v.y);
        public static implicit operator Vector2(Vector3 v) => new(v.x, v.y);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z = 0) => (this.x, this.y, this.z) = (x, y, z);
        public static Vector3 one => new(1, 1, 1);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);
        public static float Distance(Vector3 a, Vector3 b) => MathF.Sqrt(Vector2.SqrMagnitude(a - b) + (a.z - b.z) * (a.z - b.z));
        /// <summary>
        /// The text drops z and trailing zeros, unlike Unity, which prints all three components
        /// with fixed decimals.
        /// </summary>
        public override string ToString() => $"({x:0.##}, {y:0.##})";
    }

    public struct Quaternion
    {
        public static Quaternion identity => new();
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) => (this.r, this.g, this.b, this.a) = (r, g, b, a);
        public static Color white => new(1, 1, 1);
        public static Color black => new(0, 0, 0);
        public static Color red => new(1, 0, 0);

        public static Color Lerp(Color a, Color b, float t)
        {
            t = Mathf.Clamp01(t);
            return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
        }
    }

    public struct Rect
    {
        public float xMin, yMin, xMax, yMax;
        public Rect(float x, float y, float width, float height) => (xMin, yMin, xMax, yMax) = (x, y, x + width, y + height);
    }

    public class SerializeField : Attribute { }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName, menuName;
        public int order;
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
        /// <summary>
        /// The object must be made with typeof(RectTransform), as UI objects are.
        /// </summary>
        public RectTransform rectTransform => (RectTransform)transform;
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Behaviour
    {
        public string text = "";
        public UnityEngine.Color color = UnityEngine.Color.white;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        /// <summary>
        /// The scene asked for; the engine loads it at the end of the frame.
        /// </summary>
        public static string pendingScene { get; private set; }
        private static Scene _activeScene;
        public static Scene GetActiveScene() => _activeScene;
        public static void LoadScene(string sceneName) => pendingScene = sceneName;

        internal static void Activate(string sceneName)
        {
            pendingScene = null;
            _activeScene = new Scene { name = sceneName };
        }
    }
}
