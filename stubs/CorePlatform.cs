// Stand-in for the engine's platform services (Application, PlayerPrefs, Input, Screen, Cursor, Debug, Time)
// and the small asset types (Texture, Texture2D, Sprite, Material). Values are simulated and set by StandIn.Host.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using StandIn;

namespace UnityEngine
{
    public static class Application
    {
        internal static string level = "";
        public static string loadedLevelName => level;
        public static string dataPath { get; internal set; } = Path.Combine(Environment.CurrentDirectory, "Data");
        public static void LoadLevel(string name) => Host.pendingLoad = name;
        public static void Quit() => Host.QuitNow();
    }

    public static class PlayerPrefs
    {
        sealed class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }
        static Store store;
        internal static string path = "player.prefs.json";
        static Store S => store ??= File.Exists(path) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(path)) : new Store();
        internal static void Forget(bool keepFile) { store = null; if (!keepFile) File.Delete(path); }

        public static void SetInt(string key, int value) { DeleteKey(key); S.ints[key] = value; }
        public static void SetFloat(string key, float value) { DeleteKey(key); S.floats[key] = value; }
        public static void SetString(string key, string value) { DeleteKey(key); S.strings[key] = value; }
        public static int GetInt(string key, int defaultValue = 0) => S.ints.TryGetValue(key, out var v) ? v : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => S.floats.TryGetValue(key, out var v) ? v : defaultValue;
        public static string GetString(string key, string defaultValue = "") => S.strings.TryGetValue(key, out var v) ? v : defaultValue;
        public static bool HasKey(string key) => S.ints.ContainsKey(key) || S.floats.ContainsKey(key) || S.strings.ContainsKey(key);
        public static void DeleteKey(string key) { S.ints.Remove(key); S.floats.Remove(key); S.strings.Remove(key); }
        public static void Save() => File.WriteAllText(path, JsonSerializer.Serialize(S));
    }

    public enum KeyCode { Escape = 27, Alpha1 = 49 }

    public static class Input
    {
        internal static bool mouseDown;
        internal static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
        public static Vector3 mousePosition { get; internal set; }
        /// <summary>
        /// Only button 0 can report a press in this stub; Unity also reports button 1 (right) and
        /// button 2 (middle).
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
        public static bool GetKeyUp(KeyCode key) => keysUp.Contains(key);
    }

    public struct Resolution
    {
        public int width, height;
        public override string ToString() => width + " x " + height;
    }

    public static class Screen
    {
        internal static readonly Resolution[] display =
        {
            new Resolution { width = 800, height = 600 }, new Resolution { width = 1280, height = 720 },
            new Resolution { width = 1024, height = 768 }, new Resolution { width = 1920, height = 1080 },
            new Resolution { width = 1280, height = 1024 },
        };
        public static int width { get; private set; } = 1024;
        public static int height { get; private set; } = 768;
        public static bool fullScreen { get; set; }
        public static Resolution[] resolutions => (Resolution[])display.Clone();
        /// <summary>
        /// Always the 1920 x 1080 entry here, whatever SetResolution was given; Unity reports the
        /// display's current mode.
        /// </summary>
        public static Resolution currentResolution => display[3];
        /// <summary>
        /// The new size shows at once here; Unity applies a resolution change only when the current
        /// frame ends.
        /// </summary>
        public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
        internal static void Reset() { width = 1024; height = 768; fullScreen = false; }
    }

    public enum CursorMode { Auto, ForceSoftware }

    public static class Cursor
    {
        internal static Texture2D texture;
        internal static Vector2 hotspot;
        internal static CursorMode mode;
        public static void SetCursor(Texture2D tex, Vector2 hot, CursorMode cursorMode) { texture = tex; hotspot = hot; mode = cursorMode; }
    }

    public static class Debug
    {
        internal static readonly List<string> errors = new List<string>();
        internal static bool quiet;
        static void Write(string kind, object message)
        {
            if (kind != "") errors.Add(kind + message);
            if (!quiet) Console.WriteLine(kind + message);
        }
        public static void Log(object message) => Write("", message);
        public static void LogWarning(object message) { if (!quiet) Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) => Write("Error: ", message);
        public static void LogException(Exception e) => Write("Exception: ", e);
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        internal bool readable = true;
        internal Color[] pixels;
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public Color GetPixel(int x, int y)
        {
            if (!readable) throw new UnityException("Texture '" + name + "' is not readable");
            if (pixels == null) return Color.white;
            // Out-of-range coordinates are always clamped here; Unity clamps or repeats them
            // according to the texture's wrap mode.
            x = Mathf.Clamp(x, 0, width - 1); y = Mathf.Clamp(y, 0, height - 1);
            return pixels[y * width + x];
        }
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; }
        public Rect textureRect { get; }
        public Vector4 border { get; internal set; }
        internal Sprite(Texture2D texture)
        {
            this.texture = texture;
            textureRect = new Rect(0, 0, texture.width, texture.height);
            name = texture.name;
        }
    }

    public class Material : Object
    {
        Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        public Vector2 mainTextureOffset { get => GetTextureOffset("_MainTex"); set => SetTextureOffset("_MainTex", value); }
        public Vector2 GetTextureOffset(string property) => offsets.TryGetValue(property, out var v) ? v : Vector2.zero;
        public void SetTextureOffset(string property, Vector2 offset) => offsets[property] = offset;
        internal override Object CloneAsset()
        {
            var m = (Material)base.CloneAsset();
            m.offsets = new Dictionary<string, Vector2>(offsets);
            return m;
        }
    }
}
