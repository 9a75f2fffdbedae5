// Stand-in for Unity's engine services (Time, Input, PlayerPrefs, Resources, Application, Debug) and
// attributes: only what the project calls. PlayerPrefs live in memory.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        internal static float levelLoadTime;
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float timeScale { get; set; } = 1f;
        internal static int frameCount { get; private set; }
        public static float timeSinceLevelLoad { get { return time - levelLoadTime; } }

        internal static void Advance(float seconds)
        {
            frameCount++;
            unscaledDeltaTime = seconds;
            deltaTime = seconds * timeScale;
            time += deltaTime;
        }

        internal static void Reset()
        {
            time = deltaTime = unscaledDeltaTime = levelLoadTime = 0f;
            frameCount = 0;
            timeScale = 1f;
        }
    }

    public enum KeyCode
    {
        None = 0,
        Delete = 127,
        Escape = 27,
        Menu = 319
    }

    public static class Input
    {
        static HashSet<KeyCode> next = new HashSet<KeyCode>();
        static HashSet<KeyCode> down = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }

        internal static void Press(KeyCode key) { next.Add(key); }
        internal static void BeginFrame()
        {
            down = next;
            next = new HashSet<KeyCode>();
        }
        internal static void EndFrame() { down.Clear(); }
        internal static void Clear()
        {
            down.Clear();
            next.Clear();
        }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0)
        {
            object v;
            return values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
        }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static float GetFloat(string key, float defaultValue = 0f)
        {
            object v;
            return values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
        }
        public static void SetFloat(string key, float value) { values[key] = value; }
        public static void DeleteKey(string key) { values.Remove(key); }
        public static void DeleteAll() { values.Clear(); }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public class AudioClip : Object
    {
    }

    /// <summary>Loads from the build output's Resources folder, or a prefab the host registered.</summary>
    public static class Resources
    {
        public static Object Load(string path)
        {
            GameObject prefab;
            if (World.prefabs.TryGetValue(path, out prefab))
            {
                return prefab;
            }
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            if (File.Exists(file + ".txt"))
            {
                return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file + ".txt") };
            }
            if (File.Exists(file + ".wav"))
            {
                // The clip carries only its name and the file's audio is not read, unlike a clip
                // that Unity loads.
                return new AudioClip { name = Path.GetFileName(path) };
            }
            return null;
        }

        /// <summary>
        /// Nothing is unloaded and the returned operation is done at once, where Unity's unload
        /// finishes over later frames.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal string sceneName;
        public bool allowSceneActivation = true;
        public bool isDone { get; internal set; }
        /// <summary>
        /// Progress reads 0.9 from the start until the load is done, while Unity's rises from zero
        /// and holds at 0.9 only when scene activation is not allowed.
        /// </summary>
        public float progress { get { return isDone ? 1f : 0.9f; } }
    }

    public static class Application
    {
        public static string loadedLevelName { get; internal set; } = string.Empty;
        public static int targetFrameRate { get; set; }

        /// <summary>Loads at once between frames, or at the end of the frame that asks.</summary>
        public static void LoadLevel(string name)
        {
            if (World.inFrame)
            {
                World.pendingLoads.Add(new AsyncOperation { sceneName = name });
            }
            else
            {
                World.LoadScene(name);
            }
        }

        /// <summary>Loads at the end of the first frame in which allowSceneActivation is true.</summary>
        public static AsyncOperation LoadLevelAsync(string name)
        {
            var op = new AsyncOperation { sceneName = name };
            World.pendingLoads.Add(op);
            return op;
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
    }

    public enum WrapMode
    {
        Default = 0,
        Once = 1,
        Clamp = 1,
        Loop = 2,
        PingPong = 4,
        ClampForever = 8
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        public readonly float min, max;
        public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }
}
