// Stand-in for Unity's services the scripts call: Input, Time, Debug, Resources, Application,
// PlayerPrefs (kept in one JSON file), JsonUtility, SceneManager, and the renderer, collider and
// audio components.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
    public enum KeyCode { A, Escape }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        internal static bool button0;
        internal static Vector3 mouseDelta;
        public static Vector3 mousePosition { get; internal set; }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        /// <summary>
        /// Only button 0 is ever reported here; Unity also reports the right and middle buttons.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && button0; }
        /// <summary>"Mouse X" and "Mouse Y": this frame's mouse movement times Unity's default sensitivity 0.1.</summary>
        public static float GetAxis(string axisName)
        {
            // Other axis names give 0 here, where Unity reads its configured axes, such as
            // Horizontal, and throws for an axis that is not set up.
            return axisName == "Mouse X" ? mouseDelta.x * 0.1f : axisName == "Mouse Y" ? mouseDelta.y * 0.1f : 0f;
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) { Engine.Out.WriteLine(message); }
    }

    public static class Application
    {
        public static void Quit() { Engine.quitRequested = true; }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public class AudioClip : Object { }

    public static class Resources
    {
        static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        /// <summary>A prefab (path.prefab), or else a text asset or audio clip of that name.</summary>
        public static Object Load(string path)
        {
            string file = Path.Combine(Root, path);
            if (File.Exists(file + ".prefab"))
                return new GameObject(Path.GetFileName(path), false) { prefab = File.ReadAllText(file + ".prefab") };
            // Anything that is not a prefab comes back as a TextAsset or null, unlike Unity's
            // untyped Load, which returns whatever asset the path holds.
            return Load<TextAsset>(path);
        }

        public static T Load<T>(string path) where T : Object
        {
            string dir = Path.GetDirectoryName(Path.Combine(Root, path)), name = Path.GetFileName(path);
            if (!Directory.Exists(dir)) return null;
            foreach (var f in Directory.GetFiles(dir, name + ".*"))
            {
                if (typeof(T) == typeof(AudioClip)) return (T)(Object)new AudioClip { name = name };
                if (typeof(T) == typeof(TextAsset)) return (T)(Object)new TextAsset { name = name, text = File.ReadAllText(f) };
            }
            // Types other than AudioClip and TextAsset always give null here, where Unity loads
            // any asset type.
            return null;
        }
    }

    /// <summary>Kept in one JSON file: PLAYERPREFS, else PlayerPrefs.json in the working folder; read on first use, written by Save.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string FilePath { get { return Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "PlayerPrefs.json"; } }

        static Dictionary<string, string> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, string>();
                if (File.Exists(FilePath))
                    foreach (var p in JsonDocument.Parse(File.ReadAllText(FilePath)).RootElement.EnumerateObject())
                        values[p.Name] = p.Value.ToString();
                return values;
            }
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static int GetInt(string key, int defaultValue = 0) { return HasKey(key) ? int.Parse(Values[key]) : defaultValue; }
        public static void SetInt(string key, int value) { Values[key] = value.ToString(); }
        public static string GetString(string key, string defaultValue = "") { return HasKey(key) ? Values[key] : defaultValue; }
        public static void SetString(string key, string value) { Values[key] = value; }
        public static void Save()
        {
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values, new JsonSerializerOptions { WriteIndented = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }));
        }
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
        public static T FromJson<T>(string json) { return JsonSerializer.Deserialize<T>(json, options); }
        /// <summary>
        /// System.Text.Json also writes public properties, which Unity's JsonUtility skips.
        /// </summary>
        public static string ToJson(object obj) { return JsonSerializer.Serialize(obj, obj.GetType(), options); }
        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            foreach (var p in JsonDocument.Parse(json).RootElement.EnumerateObject())
            {
                var f = objectToOverwrite.GetType().GetField(p.Name);
                if (f != null) f.SetValue(objectToOverwrite, JsonSerializer.Deserialize(p.Value.GetRawText(), f.FieldType, options));
            }
        }
    }

    public class Renderer : Component
    {
        public int sortingOrder;
        internal override string Describe() { return sortingOrder != 0 ? "order=" + sortingOrder : null; }
    }
    public class MeshRenderer : Renderer { }

    public class Collider : Component
    {
        public bool enabled = true;
        internal override string Describe() { return enabled ? null : "collider off"; }
    }
    public class BoxCollider : Collider { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        internal bool playing;
        public void Play() { playing = true; }
        /// <summary>
        /// Does nothing here, where Unity plays the clip once.
        /// </summary>
        public void PlayOneShot(AudioClip oneShot, float volumeScale = 1f) { }
        internal override string Describe() { return playing && clip ? "plays " + clip.name + (loop ? " (loop)" : "") : null; }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Loads the scene at the end of this frame, as Unity does.</summary>
        public static void LoadScene(string sceneName) { Engine.pendingScene = sceneName; }
    }
}
