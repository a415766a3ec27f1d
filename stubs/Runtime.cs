// Stand-in for the rest of the Unity engine that the scripts call: transforms, maths, input,
// PlayerPrefs (kept in a file), resources, and the outside world printed one line each.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text.Json;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }
        public Vector3 localPosition { get; set; }
        public Vector3 eulerAngles { get; private set; }
        public Vector3 position
        {
            // Only the parent's position is added, with no parent rotation or scale applied,
            // unlike Unity's world position, which goes through the full parent transform.
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }

        public void SetAsLastSibling()
        {
            if (parent != null) { parent.children.Remove(this); parent.children.Add(this); }
            else { Engine.objects.Remove(gameObject); Engine.objects.Add(gameObject); }
        }

        /// <summary>
        /// Adds the angles to the stored Euler angles rather than composing a rotation in local
        /// space as Unity does.
        /// </summary>
        public void Rotate(Vector3 eulers) => eulerAngles += eulers;
    }

    public class RectTransform
    {
        public Vector2 anchoredPosition;
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public override string ToString() => $"({x:F1}, {y:F1})";
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 back => new Vector3(0, 0, -1);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public static Vector3 right => new Vector3(1, 0, 0);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator *(float d, Vector3 a) => a * d;
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color Lerp(Color from, Color to, float t)
        {
            t = Mathf.Clamp01(t);
            return new Color(from.r + (to.r - from.r) * t, from.g + (to.g - from.g) * t, from.b + (to.b - from.b) * t, from.a + (to.a - from.a) * t);
        }
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
        public static float Pow(float f, float p) => MathF.Pow(f, p);
        public static float Sqrt(float f) => MathF.Sqrt(f);
        public static float Sign(float f) => f >= 0 ? 1 : -1;
        public static float Clamp01(float value) => Math.Clamp(value, 0, 1);
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
        public static int RoundToInt(float f) => (int)Math.Round(f);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
        public static int Range(int min, int max) => max <= min ? min : random.Next(min, max);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1920 by 1080 here, unlike Unity, which reports the actual screen size.
        /// </summary>
        public static int width => 1920;
        public static int height => 1080;
    }

    public static class SystemInfo
    {
        public static float batteryLevel => -1;
    }

    public static class Handheld
    {
        public static void Vibrate() => Console.WriteLine("Vibrate");
    }

    public static class Application
    {
        /// <summary>Where PlayerPrefs and the copied pages live; the host may point it elsewhere.</summary>
        public static string persistentDataPath { get; set; } =
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "DrivingTests");
        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);
        public static void Quit() => Engine.QuitRequested = true;
    }

    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> Floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
        }

        static Store store;
        static string File => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        internal static void Load() =>
            store = System.IO.File.Exists(File) ? JsonSerializer.Deserialize<Store>(System.IO.File.ReadAllText(File)) : new Store();

        static Store Prefs { get { if (store == null) Load(); return store; } }

        static void Set<T>(Dictionary<string, T> into, string key, T value)
        {
            DeleteKey(key);
            into[key] = value;
            // Writes the file on every set, whereas Unity keeps changes in memory until
            // PlayerPrefs.Save is called or the application quits.
            Save();
        }

        public static int GetInt(string key, int defaultValue = 0) => Prefs.Ints.GetValueOrDefault(key, defaultValue);
        public static float GetFloat(string key, float defaultValue = 0) => Prefs.Floats.GetValueOrDefault(key, defaultValue);
        public static string GetString(string key, string defaultValue = "") => Prefs.Strings.GetValueOrDefault(key, defaultValue);
        public static void SetInt(string key, int value) => Set(Prefs.Ints, key, value);
        public static void SetFloat(string key, float value) => Set(Prefs.Floats, key, value);
        public static void SetString(string key, string value) => Set(Prefs.Strings, key, value);
        static void DeleteKey(string key) { Prefs.Ints.Remove(key); Prefs.Floats.Remove(key); Prefs.Strings.Remove(key); }
        public static void DeleteAll() { store = new Store(); Save(); }

        static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            System.IO.File.WriteAllText(File, JsonSerializer.Serialize(Prefs));
        }
    }

    /// <summary>Virtual buttons and axes; the host presses, holds and releases them.</summary>
    public static class Input
    {
        static readonly HashSet<string> down = new HashSet<string>();
        static readonly Dictionary<string, float> held = new Dictionary<string, float>();

        public static bool GetButtonDown(string buttonName) => down.Contains(buttonName);
        public static bool GetButton(string buttonName) => held.ContainsKey(buttonName);
        public static float GetAxis(string axisName) => held.GetValueOrDefault(axisName);

        public static void Press(string buttonName) { down.Add(buttonName); held[buttonName] = 1; }
        public static void Hold(string axisName, float value)
        {
            if (value == 0) held.Remove(axisName); else held[axisName] = value;
        }
        internal static void Release() { down.Clear(); held.Clear(); }
        internal static void EndFrame()
        {
            foreach (string b in down) held.Remove(b);
            down.Clear();
        }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public static class Resources
    {
        public static Object Load(string path)
        {
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            // The first file with that name and any extension is read as text into a TextAsset,
            // whatever asset was asked for; Unity returns an asset of its own type.
            foreach (string file in Directory.GetFiles(dir, Path.GetFileName(path) + ".*"))
                return new TextAsset { name = path, text = System.IO.File.ReadAllText(file) };
            return null;
        }
    }

    public class WWW
    {
        public byte[] bytes { get; }
        public WWW(string url)
        {
            // Downloads or reads at once and blocks inside the constructor, unlike Unity's WWW,
            // which loads asynchronously.
            bytes = url.StartsWith("http") ? new HttpClient().GetByteArrayAsync(url).Result : System.IO.File.ReadAllBytes(new Uri(url).LocalPath);
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public Color backgroundColor;
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        /// <summary>
        /// Only prints the clip name and ignores volumeScale; Unity plays the sound.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale) => Console.WriteLine("Sound " + clip.name);
    }

    public class Sprite : Object { }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    public class TrailRenderer : Component
    {
        public string sortingLayerName;
        public int sortingOrder;
        public void Clear() { }
    }

    public class Collider : Component { }

    public class Collider2D : Behaviour { }

    public enum FontStyle { Normal }

    public struct CharacterInfo
    {
        public int advance;
    }

    public class Font : Object
    {
        public bool GetCharacterInfo(char ch, out CharacterInfo info, int size, FontStyle style)
        {
            // Every character gets the same advance, three fifths of the size (size 20 gives 12),
            // unlike Unity's per-glyph metrics.
            info = new CharacterInfo { advance = size * 3 / 5 };
            return true;
        }
    }

    public class TextGenerator
    {
        public int fontSizeUsedForBestFit = 14;
    }
}
