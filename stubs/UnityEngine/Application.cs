// Stand-in for Unity's application services (Application, Screen, Time, Debug, Gizmos, PlayerPrefs,
// SystemInfo, iPhoneUtils): only the members the game calls. It runs as the editor does; what a device
// would show (a URL, a movie, a vibration) is printed through Host.output.
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        /// <summary>
        /// Fixed at true here, so code that checks for the editor always takes its editor branch,
        /// whereas Unity gives false in a build on a device.
        /// </summary>
        public static bool isEditor { get { return true; } }
        public static string dataPath { get { return Host.dataPath; } }
        public static string loadedLevelName { get { return Host.loadedLevel; } }

        /// <summary>The level is loaded at the end of the frame.</summary>
        public static void LoadLevel(string name)
        {
            Host.pendingLevels.Add(new KeyValuePair<string, bool>(name, false));
        }

        public static void LoadLevelAdditive(string name)
        {
            Host.pendingLevels.Add(new KeyValuePair<string, bool>(name, true));
        }

        public static void OpenURL(string url)
        {
            Host.output("url " + url);
        }

        /// <summary>The application ends at the end of the frame, after OnApplicationQuit.</summary>
        public static void Quit()
        {
            Host.quitRequested = true;
        }
    }

    public static class Screen
    {
        public static int width { get; internal set; }
        public static int height { get; internal set; }
        public static bool autorotateToLandscapeLeft { get; set; }
        public static int sleepTimeout { get; set; }
    }

    public static class Time
    {
        public static float time { get { return (float)Host.time; } }
        public static float deltaTime { get { return Host.deltaTime; } }
        public static float realtimeSinceStartup { get { return (float)Host.realTime; } }
        public static int frameCount { get { return Host.frameCount; } }
        public static float timeScale { get; set; }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Host.output(message == null ? "Null" : message.ToString());
        }

        public static void LogError(object message)
        {
            // The message goes to the same printed output as Log with an Error prefix, instead of
            // being logged at error level as Unity does.
            Host.output("Error: " + message);
        }

        /// <summary>
        /// Draws nothing here, where Unity draws the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color)
        {
        }
    }

    public static class Gizmos
    {
        public static void DrawIcon(Vector3 center, string name)
        {
        }
    }

    public static class SystemInfo
    {
        /// <summary>
        /// Always reports PC, where Unity gives the model of the device it runs on.
        /// </summary>
        public static string deviceModel { get { return "PC"; } }
    }

    public enum iPhoneMovieControlMode
    {
        CancelOnTouch,
        Hidden
    }

    public enum iPhoneMovieScalingMode
    {
        Fill
    }

    public static class iPhoneUtils
    {
        public static void PlayMovie(string path, Color bgColor, iPhoneMovieControlMode controlMode, iPhoneMovieScalingMode scalingMode)
        {
            Host.output("movie " + path);
        }

        public static void Vibrate()
        {
            Host.output("vibrate");
        }
    }

    /// <summary>Keeps what is set in memory; the host reads the file at the start and writes it when the application quits.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        internal static void Load(string file)
        {
            values.Clear();
            if (file == null || !File.Exists(file))
                return;
            foreach (string line in File.ReadAllLines(file))
            {
                string[] parts = line.Split('\t');
                if (parts.Length != 3)
                    continue;
                if (parts[1] == "int")
                    values[parts[0]] = int.Parse(parts[2], CultureInfo.InvariantCulture);
                else if (parts[1] == "float")
                    values[parts[0]] = float.Parse(parts[2], CultureInfo.InvariantCulture);
            }
        }

        internal static void Save(string file)
        {
            if (file == null)
                return;
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, object> pair in values)
                lines.Add(pair.Key + "\t" + (pair.Value is int ? "int" : "float") + "\t" + ((System.IFormattable)pair.Value).ToString(null, CultureInfo.InvariantCulture));
            string folder = Path.GetDirectoryName(Path.GetFullPath(file));
            Directory.CreateDirectory(folder);
            File.WriteAllLines(file, lines);
        }

        public static int GetInt(string key)
        {
            object value;
            return values.TryGetValue(key, out value) && value is int ? (int)value : 0;
        }

        public static float GetFloat(string key)
        {
            object value;
            return values.TryGetValue(key, out value) && value is float ? (float)value : 0;
        }

        public static void SetInt(string key, int value)
        {
            values[key] = value;
        }

        public static void SetFloat(string key, float value)
        {
            values[key] = value;
        }
    }
}
