// Stand-in for the Unity engine API: value types, Time, Debug, Random, PlayerPrefs and small engine classes.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>2D vector.</summary>
    [Serializable]
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero => new Vector2(0, 0);
        public static Vector2 one => new Vector2(1, 1);
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        /// <summary>
        /// Both components must match exactly here, unlike Unity, whose == also treats two vectors
        /// as equal when their difference is shorter than about 1e-5.
        /// </summary>
        public static bool operator ==(Vector2 a, Vector2 b) => a.x == b.x && a.y == b.y;
        public static bool operator !=(Vector2 a, Vector2 b) => !(a == b);
        public override bool Equals(object o) => o is Vector2 v && v == this;
        public override int GetHashCode() => x.GetHashCode() ^ (y.GetHashCode() << 2);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static float Distance(Vector2 a, Vector2 b) => (float)Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y));
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:0.0}, {1:0.0})", x, y);
    }

    /// <summary>3D vector.</summary>
    [Serializable]
    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public Vector3(float x, float y) { this.x = x; this.y = y; z = 0; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        /// <summary>
        /// Both components must match exactly here, unlike Unity, whose == also treats two vectors
        /// as equal when their difference is shorter than about 1e-5.
        /// </summary>
        public static bool operator ==(Vector3 a, Vector3 b) => a.x == b.x && a.y == b.y && a.z == b.z;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
        public override bool Equals(object o) => o is Vector3 v && v == this;
        public override int GetHashCode() => x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2);
        public static float Distance(Vector3 a, Vector3 b)
        {
            var d = a - b;
            return (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
        }
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:0.0}, {1:0.0}, {2:0.0})", x, y, z);
    }

    /// <summary>Rotation (stored, never applied).</summary>
    [Serializable]
    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static Quaternion identity => new Quaternion(0, 0, 0, 1);
        public static Quaternion Euler(Vector3 euler) => Euler(euler.x, euler.y, euler.z);
        public static Quaternion Euler(float x, float y, float z)
        {
            double r = Math.PI / 360, cx = Math.Cos(x * r), sx = Math.Sin(x * r), cy = Math.Cos(y * r), sy = Math.Sin(y * r), cz = Math.Cos(z * r), sz = Math.Sin(z * r);
            return new Quaternion((float)(sx * cy * cz + cx * sy * sz), (float)(cx * sy * cz - sx * cy * sz),
                                  (float)(cx * cy * sz - sx * sy * cz), (float)(cx * cy * cz + sx * sy * sz));
        }
    }

    /// <summary>RGBA color.</summary>
    [Serializable]
    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public Color(float r, float g, float b) : this(r, g, b, 1) { }
        public static Color white => new Color(1, 1, 1, 1);
        public static Color gray => new Color(0.5f, 0.5f, 0.5f, 1);
        public static Color grey => gray;
        public static Color red => new Color(1, 0, 0, 1);
        public static Color green => new Color(0, 1, 0, 1);
        public static Color black => new Color(0, 0, 0, 1);
        public static Color clear => new Color(0, 0, 0, 0);
        /// <summary>
        /// Every channel must match exactly here, unlike Unity, whose Color == also accepts colors
        /// that differ by a tiny total amount.
        /// </summary>
        public static bool operator ==(Color x, Color y) => x.r == y.r && x.g == y.g && x.b == y.b && x.a == y.a;
        public static bool operator !=(Color x, Color y) => !(x == y);
        public override bool Equals(object o) => o is Color c && c == this;
        public override int GetHashCode() => r.GetHashCode() ^ (g.GetHashCode() << 2) ^ (b.GetHashCode() >> 2) ^ a.GetHashCode();
        /// <summary>
        /// This writes bare comma-separated channels, unlike Unity, which writes the four values
        /// inside an RGBA( ) wrapper.
        /// </summary>
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "{0:0.##},{1:0.##},{2:0.##},{3:0.##}", r, g, b, a);
    }

    /// <summary>Math helpers.</summary>
    public static class Mathf
    {
        public const float PI = (float)Math.PI;
        public static float Abs(float f) => Math.Abs(f);
        public static int Abs(int v) => Math.Abs(v);
        public static float Min(float a, float b) => Math.Min(a, b);
        public static float Max(float a, float b) => Math.Max(a, b);
        public static int Min(int a, int b) => Math.Min(a, b);
        public static int Max(int a, int b) => Math.Max(a, b);
        public static float Clamp(float v, float min, float max) => v < min ? min : v > max ? max : v;
        public static int Clamp(int v, int min, int max) => v < min ? min : v > max ? max : v;
        public static float Clamp01(float v) => Clamp(v, 0, 1);
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
        public static int RoundToInt(float f) => (int)Math.Round(f, MidpointRounding.ToEven);
        public static int FloorToInt(float f) => (int)Math.Floor(f);
        public static int CeilToInt(float f) => (int)Math.Ceiling(f);
    }

    /// <summary>Random numbers.</summary>
    public static class Random
    {
        static System.Random rng = new System.Random();
        public static void InitState(int seed) { rng = new System.Random(seed); }
        public static int Range(int min, int max) { lock (rng) return max <= min ? min : rng.Next(min, max); }
        /// <summary>
        /// NextDouble stays below 1, so max itself is never returned, unlike Unity's float Range,
        /// which can return max.
        /// </summary>
        public static float Range(float min, float max) { lock (rng) return min + (float)rng.NextDouble() * (max - min); }
        /// <summary>
        /// The value stays within [0, 1) here, while Unity's Random.value can also be exactly 1.
        /// </summary>
        public static float value { get { lock (rng) return (float)rng.NextDouble(); } }
    }

    /// <summary>Logging to EngineHost.Host.Log.</summary>
    public static class Debug
    {
        static readonly object gate = new object();
        static void Write(string level, object message)
        {
            if (level != "Error" && EngineHost.Host.Quiet) return;
            lock (gate) EngineHost.Host.Log.WriteLine("[" + level + "] " + (message ?? "Null"));
        }
        public static void Log(object message) => Write("Log", message);
        public static void LogWarning(object message) => Write("Warning", message);
        public static void LogError(object message) => Write("Error", message);
        public static void LogException(Exception exception) => Write("Error", exception);
    }

    /// <summary>Game time, advanced by the host's frames.</summary>
    public static class Time
    {
        internal static double t;
        static readonly Stopwatch clock = Stopwatch.StartNew();
        public static float time => (float)t;
        public static float deltaTime { get; private set; }
        /// <summary>
        /// Advance never applies timeScale, so deltaTime is never scaled and both values are the
        /// same. In Unity, deltaTime is multiplied by timeScale and only this unscaled value is
        /// left alone.
        /// </summary>
        public static float unscaledDeltaTime => deltaTime;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1;
        public static int frameCount { get; private set; }
        public static float realtimeSinceStartup => (float)clock.Elapsed.TotalSeconds;
        internal static void Advance(float dt) { deltaTime = dt; t += dt; frameCount++; }
        internal static void Reset() { t = 0; deltaTime = 0; frameCount = 0; }
    }

    /// <summary>Application settings.</summary>
    public static class Application
    {
        public static int targetFrameRate { get; set; } = -1;
        public static bool isPlaying => true;
        public static string persistentDataPath => EngineHost.Host.PrefsFolder;
    }

    /// <summary>Screen settings.</summary>
    public static class Screen
    {
        public static int sleepTimeout { get; set; } = -2;
    }

    /// <summary>Screen sleep constants.</summary>
    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    /// <summary>Marks a non-public field as serialized (copied by Instantiate, settable from prefab data).</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    /// <summary>Inspector hint; no effect here.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    /// <summary>Declares a required component; not enforced here.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }

    /// <summary>Base of the values a coroutine can wait on.</summary>
    public class YieldInstruction { }

    /// <summary>Waits the given game seconds.</summary>
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>A running coroutine; yielding it waits for it to finish.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal string name;
        internal readonly Stack<System.Collections.IEnumerator> stack = new Stack<System.Collections.IEnumerator>();
        internal bool done;
        internal object wait;
        internal int waitFrame;
        internal double waitUntil;
        internal Coroutine() { }
    }

    /// <summary>An image asset (name only).</summary>
    public class Sprite : Object { }

    /// <summary>An audio asset (name only).</summary>
    public class AudioClip : Object { }

    /// <summary>A text asset; ToString() returns the text.</summary>
    public class TextAsset : Object
    {
        public TextAsset() { }
        public TextAsset(string text) { this.text = text; }
        public string text { get; internal set; } = "";
        public override string ToString() => text;
    }

    /// <summary>A camera (type only).</summary>
    public class Camera : Behaviour { }

    /// <summary>Root of a UI tree.</summary>
    public sealed class Canvas : Behaviour
    {
        [SerializeField] int m_SortingOrder;
        public int sortingOrder { get => m_SortingOrder; set => m_SortingOrder = value; }
    }

    /// <summary>Group alpha and raycast blocking.</summary>
    public sealed class CanvasGroup : Behaviour
    {
        [SerializeField] float m_Alpha = 1;
        [SerializeField] bool m_Interactable = true, m_BlocksRaycasts = true;
        public float alpha { get => m_Alpha; set => m_Alpha = value; }
        public bool interactable { get => m_Interactable; set => m_Interactable = value; }
        public bool blocksRaycasts { get => m_BlocksRaycasts; set => m_BlocksRaycasts = value; }
    }

    /// <summary>Base of audio components.</summary>
    public class AudioBehaviour : Behaviour { }

    /// <summary>Plays a clip (silently; only the state is kept).</summary>
    public sealed class AudioSource : AudioBehaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying becomes true whenever a clip is set and stays true until Stop or disabling,
        /// even for a non-looping clip. In Unity it turns false when the clip ends.
        /// </summary>
        public void Play() => isPlaying = clip != null;
        public void Stop() => isPlaying = false;
        internal override void OnLive(bool now) { if (!now) isPlaying = false; }
    }

    /// <summary>An animation clip event declared by prefab data.</summary>
    [Serializable]
    public class AnimationEvent
    {
        public float time;
        public string function;
        public string param;
    }

    /// <summary>Plays one clip made only of its events, sent with SendMessage at their times.</summary>
    public sealed class Animator : Behaviour
    {
        public List<AnimationEvent> events = new List<AnimationEvent>();
        public bool loop;
        public List<string> triggers = new List<string>();
        float clipTime;
        int startFrame;
        readonly HashSet<AnimationEvent> fired = new HashSet<AnimationEvent>();

        /// <summary>
        /// Trigger and state names are only appended to triggers. Each call restarts the one clip
        /// at time 0 and forgets which events fired, unlike Unity, where these names select states
        /// or transitions of a controller.
        /// </summary>
        public void SetTrigger(string name) { triggers.Add(name); Restart(); }
        public void Play(string stateName) { triggers.Add(stateName); Restart(); }
        void Restart() { clipTime = 0; fired.Clear(); startFrame = Time.frameCount; }
        internal override void OnLive(bool now) { if (now) Restart(); }

        internal void Tick()
        {
            if (Time.frameCount <= startFrame) return;
            clipTime += Time.deltaTime;
            float length = 0;
            foreach (var e in events.ToArray())
            {
                length = Math.Max(length, e.time);
                if (e.time <= clipTime + 1e-5f && fired.Add(e))
                {
                    if (e.param != null) gameObject.SendMessage(e.function, e.param);
                    else gameObject.SendMessage(e.function);
                    if (!live || destroyed) return;
                }
            }
            if (loop && length > 0 && clipTime >= length && fired.Count >= events.Count) { clipTime -= length; fired.Clear(); }
        }
    }

    /// <summary>Screen to UI coordinates (identity here).</summary>
    public static class RectTransformUtility
    {
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            worldPoint = screenPoint;
            return true;
        }
    }

    /// <summary>Key/value store kept in prefs.txt (JSON) in EngineHost.Host.PrefsFolder.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string[]> data;
        static string folder;
        static readonly object gate = new object();

        static Dictionary<string, string[]> Data
        {
            get
            {
                if (data != null && folder == EngineHost.Host.PrefsFolder) return data;
                folder = EngineHost.Host.PrefsFolder;
                var file = Path.Combine(folder, "prefs.txt");
                data = File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(file)) : new Dictionary<string, string[]>();
                return data;
            }
        }
        static string Get(string key, string kind) { lock (gate) return Data.TryGetValue(key, out var v) && v[0] == kind ? v[1] : null; }
        /// <summary>
        /// Every change rewrites the whole file at once, unlike Unity, which keeps changes in
        /// memory until Save or application quit.
        /// </summary>
        static void Set(string key, string kind, string value) { lock (gate) { Data[key] = new[] { kind, value }; Save(); } }

        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) { var s = Get(key, "i"); return s != null ? int.Parse(s, CultureInfo.InvariantCulture) : defaultValue; }
        public static void SetInt(string key, int value) => Set(key, "i", value.ToString(CultureInfo.InvariantCulture));
        public static float GetFloat(string key) => GetFloat(key, 0);
        public static float GetFloat(string key, float defaultValue) { var s = Get(key, "f"); return s != null ? float.Parse(s, CultureInfo.InvariantCulture) : defaultValue; }
        public static void SetFloat(string key, float value) => Set(key, "f", value.ToString("R", CultureInfo.InvariantCulture));
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => Get(key, "s") ?? defaultValue;
        public static void SetString(string key, string value) => Set(key, "s", value ?? "");
        public static bool HasKey(string key) { lock (gate) return Data.ContainsKey(key); }
        public static void DeleteKey(string key) { lock (gate) { Data.Remove(key); Save(); } }
        public static void DeleteAll() { lock (gate) { Data.Clear(); Save(); } }
        public static void Save()
        {
            lock (gate)
            {
                var d = Data;
                Directory.CreateDirectory(folder);
                File.WriteAllText(Path.Combine(folder, "prefs.txt"), JsonSerializer.Serialize(d));
            }
        }
    }
}
