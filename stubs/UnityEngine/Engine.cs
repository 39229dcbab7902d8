// Stand-in for the rest of the Unity engine that the scripts call: time, input, camera, canvas, physics components,
// renderers, animator, audio, PlayerPrefs, Debug, Application, Handheld, yield instructions and attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>
        /// Every frame lasts the fixed SceneRunner.frameTime, where Unity's deltaTime is the real
        /// time since the last frame.
        /// </summary>
        public static float deltaTime => SceneRunner.frameTime;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    /// <summary>
    /// Only None and Escape exist, where Unity's KeyCode names every key; a key command with
    /// another name fails to parse and prints the usage line.
    /// </summary>
    public enum KeyCode { None, Escape }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    // The Player holds a finger or a key; a touch is Began on its first frame, Moved when it moved, else Stationary.
    public static class Input
    {
        internal static Vector2? finger;
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static bool down;
        static Touch touch;

        public static int touchCount => down ? 1 : 0;
        /// <summary>
        /// At most one touch exists and the index is ignored.
        /// </summary>
        public static Touch GetTouch(int index) => touch;
        public static bool GetKey(KeyCode key) => keys.Contains(key);

        internal static void BeginFrame()
        {
            if (finger is Vector2 f)
            {
                touch.phase = !down ? TouchPhase.Began : f != touch.position ? TouchPhase.Moved : TouchPhase.Stationary;
                touch.position = f;
                down = true;
            }
            else down = false;
        }

        internal static void Reset()
        {
            finger = null;
            down = false;
            keys.Clear();
        }
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// A fixed 1080 by 1920 screen, where Unity's size comes from the device.
        /// </summary>
        public const float screenWidth = 1080, screenHeight = 1920;
        public float fieldOfView = 60;

        // Projects through the camera's transform and vertical field of view; z is the depth in front of the camera.
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float half = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2) * local.z;
            if (Math.Abs(half) < 1e-6f) half = 1e-6f;
            float aspect = screenWidth / screenHeight;
            return new Vector3(0.5f + local.x / (2 * half * aspect), 0.5f + local.y / (2 * half), local.z);
        }
    }

    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

    public class Canvas : Behaviour
    {
        public RenderMode renderMode;
        public Camera worldCamera;
    }

    public static class RectTransformUtility
    {
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
        {
            if (cam == null) return worldPoint;
            Vector3 v = cam.WorldToViewportPoint(worldPoint);
            return new Vector2(v.x * Camera.screenWidth, v.y * Camera.screenHeight);
        }

        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            Vector2 origin = WorldToScreenPoint(cam, rect.position);
            Vector3 s = rect.lossyScale;
            // Only the rect's position and lossy scale count, not its rotation or pivot, and the
            // result is always true.
            localPoint = new Vector2(s.x == 0 ? 0 : (screenPoint.x - origin.x) / s.x, s.y == 0 ? 0 : (screenPoint.y - origin.y) / s.y);
            return true;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1;
        public bool isKinematic;
    }

    public abstract class Collider : Component
    {
        static int nextId;
        [NonSerialized] internal readonly int id = nextId++;
        public bool isTrigger;
        public bool enabled = true;
        internal abstract float radius2D { get; }

        internal float worldRadius
        {
            get { Vector3 s = transform.lossyScale; return radius2D * Math.Max(Math.Abs(s.x), Math.Abs(s.z)); }
        }
    }

    public class CapsuleCollider : Collider
    {
        public float radius = 0.5f;
        internal override float radius2D => radius;
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        internal override float radius2D => Math.Max(size.x, size.z) / 2;
    }

    public class Renderer : Component
    {
        public Material material;
    }

    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Sprite : Object { }
    public class Texture : Object { }
    public class AudioClip : Object { }

    public class Shader : Object
    {
        /// <summary>
        /// Never null: any name gives a new shader, where Unity returns null for a shader it cannot
        /// find.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        public Shader shader;
        public Color color = Color.white;
        public Texture mainTexture;
        public Material(Shader shader) { this.shader = shader; name = shader?.name; }
    }

    // Keeps its parameters and the triggers it got; an animation event sends its message to the object
    // when the clip of its trigger has played, as the scene's "Close" clips send HideUI.
    public class Animator : Behaviour
    {
        [NonSerialized] internal string lastTrigger;
        Dictionary<string, float> floats = new Dictionary<string, float>();
        List<(string trigger, string message, float delay)> events = new List<(string, string, float)>();

        public void SetFloat(string name, float value) => floats[name] = value;

        public void SetTrigger(string name)
        {
            lastTrigger = name;
            foreach (var e in events)
                if (e.trigger == name)
                    SceneRunner.Schedule(e.delay, this, () => { if (lastTrigger == name) SceneRunner.SendMessage(gameObject, e.message); });
        }

        internal void AddEvent(string trigger, string message, float delay) => events.Add((trigger, message, delay));
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// No sound plays and isPlaying stays true, where Unity's turns false when the clip ends.
        /// </summary>
        public void Play() { isPlaying = true; }
    }

    // Saved data: read from a file at start and written to it on Save.
    public static class PlayerPrefs
    {
        class Data
        {
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
        }

        static string path = "PlayerPrefs.json";
        static Data data;

        internal static void Load(string file)
        {
            path = file;
            // Kept in a JSON file, read on first use or by Load and written only by Save, where
            // Unity keeps them in platform storage and also writes them on quit.
            data = File.Exists(path) ? JsonSerializer.Deserialize<Data>(File.ReadAllText(path)) : new Data();
        }

        static Data Prefs { get { if (data == null) Load(path); return data; } }

        public static string GetString(string key, string defaultValue = "") => Prefs.strings.TryGetValue(key, out string v) ? v : defaultValue;
        public static void SetString(string key, string value) => Prefs.strings[key] = value;
        public static int GetInt(string key, int defaultValue = 0) => Prefs.ints.TryGetValue(key, out int v) ? v : defaultValue;
        public static void SetInt(string key, int value) => Prefs.ints[key] = value;
        public static bool HasKey(string key) => Prefs.strings.ContainsKey(key) || Prefs.ints.ContainsKey(key);
        public static void Save() => File.WriteAllText(path, JsonSerializer.Serialize(Prefs));
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine("Log: " + message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        /// <summary>
        /// Only sets a flag that SceneRunner reads, where Unity ends the player.
        /// </summary>
        public static void Quit() { SceneRunner.quitRequested = true; }
    }

    public static class Handheld
    {
        public static void Vibrate() => Console.WriteLine("Vibrate");
    }

    public class WaitForSecondsRealtime
    {
        internal readonly float seconds;
        public WaitForSecondsRealtime(float time) { seconds = time; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute { public RequireComponent(Type type) { } }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }

    [AttributeUsage(AttributeTargets.All)]
    public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
}
