// Stand-in for Unity's engine: PlayerPrefs, Debug, Application, Screen and Input.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace UnityEngine
{
    // Kept in one file, playerprefs.json, under Application.persistentDataPath; read on first use,
    // written on each change.
    public static class PlayerPrefs
    {
        const string FileName = "playerprefs.json";

        static readonly JsonSerializerOptions jsonOptions = new JsonSerializerOptions
        {
            WriteIndented = true,
            NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals
        };

        static Store store;

        sealed class Store
        {
            public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> Floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
        }

        static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, FileName); }
        }

        static Store Data
        {
            get
            {
                if (store == null)
                    store = Load();
                return store;
            }
        }

        static Store Load()
        {
            string path = FilePath;
            if (!File.Exists(path))
                return new Store();
            return JsonSerializer.Deserialize<Store>(File.ReadAllText(path), jsonOptions);
        }

        static void Write()
        {
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Data, jsonOptions));
        }

        // A key holds one type at a time, as in Unity.
        static void Forget(string key)
        {
            Data.Ints.Remove(key);
            Data.Floats.Remove(key);
            Data.Strings.Remove(key);
        }

        /// <summary>
        /// Only the one-argument getters exist here; Unity also has overloads taking a default
        /// value, plus HasKey, DeleteKey and Save.
        /// </summary>
        public static int GetInt(string key)
        {
            return Data.Ints.TryGetValue(key, out int value) ? value : 0;
        }

        public static void SetInt(string key, int value)
        {
            Forget(key);
            Data.Ints[key] = value;
            Write();
        }

        public static float GetFloat(string key)
        {
            return Data.Floats.TryGetValue(key, out float value) ? value : 0f;
        }

        public static void SetFloat(string key, float value)
        {
            Forget(key);
            Data.Floats[key] = value;
            Write();
        }

        public static string GetString(string key)
        {
            return Data.Strings.TryGetValue(key, out string value) ? value : "";
        }

        public static void SetString(string key, string value)
        {
            Forget(key);
            Data.Strings[key] = value ?? "";
            Write();
        }

        public static void DeleteAll()
        {
            Data.Ints.Clear();
            Data.Floats.Clear();
            Data.Strings.Clear();
            Write();
        }

        // Forgets the loaded copy: the next use reads the file from the current data folder.
        internal static void ResetState()
        {
            store = null;
        }
    }

    /// <summary>
    /// Unity's LogType also has Assert, between Error and Warning, so the numeric values after
    /// Error differ from Unity's.
    /// </summary>
    public enum LogType
    {
        Error,
        Warning,
        Log,
        Exception
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Write(Text(message), "", LogType.Log);
        }

        public static void LogWarning(object message)
        {
            Write(Text(message), "", LogType.Warning);
        }

        public static void LogError(object message)
        {
            Write(Text(message), "", LogType.Error);
        }

        public static void LogException(Exception exception)
        {
            Write(exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "", LogType.Exception);
        }

        static string Text(object message)
        {
            return message == null ? "Null" : message.ToString();
        }

        static void Write(string condition, string stackTrace, LogType type)
        {
            string prefix = "";
            if (type == LogType.Warning)
                prefix = "Warning: ";
            else if (type == LogType.Error || type == LogType.Exception)
                prefix = "Error: ";
            Console.Out.WriteLine(prefix + condition);
            Application.RaiseLogMessage(condition, stackTrace, type);
        }
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        // Set by the engine (tests use a temporary folder); when null the folder comes from
        // GAME_DATA_PATH, else from the user's home.
        internal static string dataFolder;

        public static string persistentDataPath
        {
            get
            {
                string path = dataFolder;
                if (string.IsNullOrEmpty(path))
                    path = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                {
                    string home = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
                    path = Path.Combine(home, ".local", "share", "top-down-shooter");
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static string bundleIdentifier
        {
            // A fixed identifier in this stub, whereas Unity returns the one set in the player
            // settings.
            get { return "com.example.shooter"; }
        }

        public static void OpenURL(string url)
        {
            // Only logs the address, whereas Unity opens it with the system's handler for that
            // kind of link.
            Debug.Log("OpenURL: " + url);
        }

        internal static void RaiseLogMessage(string condition, string stackTrace, LogType type)
        {
            LogCallback handler = logMessageReceived;
            if (handler != null)
                handler(condition, stackTrace, type);
        }
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed size in this stub, whereas Unity reports the current window's size in pixels, so
        /// TouchController always splits the sticks at x = 960.
        /// </summary>
        public static int width => 1920;
        public static int height => 1080;
    }

    /// <summary>
    /// Only fingerId and position exist here; Unity's Touch also carries phase, deltaPosition,
    /// tapCount and more.
    /// </summary>
    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
    }

    // Fed by the engine between frames.
    public static class Input
    {
        internal static Touch[] current = new Touch[0];

        public static Touch[] touches
        {
            get { return (Touch[])current.Clone(); }
        }

        public static Vector3 mousePosition { get; internal set; }

        internal static void ResetState()
        {
            current = new Touch[0];
            mousePosition = Vector3.zero;
        }
    }
}
