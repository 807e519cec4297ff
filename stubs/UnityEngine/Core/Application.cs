// Stand-in for the Unity engine: Application (an Android phone: platform, paths, level loading,
// Quit), Debug (prints to standard output; a release build unless the device setting
// developmentbuild=1 says otherwise), Handheld, and the enums they use.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        WindowsEditor = 7,
        Android = 11
    }

    public enum LogType
    {
        Error = 0,
        Warning = 2,
        Log = 3,
        Exception = 4
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        internal static bool s_quitRequested;

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            LogCallback cb = logMessageReceived;
            if (cb != null)
            {
                cb(condition, stackTrace ?? string.Empty, type);
            }
        }

        public static RuntimePlatform platform
        {
            // Always Android in this stub, whatever machine runs it; Unity reports the platform
            // the player is actually running on.
            get { return RuntimePlatform.Android; }
        }

        public static bool isEditor
        {
            get { return false; }
        }

        public static bool isPlaying
        {
            get { return true; }
        }

        private static string BaseDir
        {
            get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); }
        }

        // GAME_DATA_DIR when set, else a folder `save` beside the program.
        public static string persistentDataPath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                if (string.IsNullOrEmpty(dir))
                {
                    dir = Path.Combine(BaseDir, "save");
                }
                Directory.CreateDirectory(dir);
                return dir.TrimEnd('/', '\\');
            }
        }

        public static string dataPath
        {
            get { return BaseDir; }
        }

        public static string unityVersion
        {
            get { return "5.6.4f1"; }
        }

        public static int targetFrameRate { get; set; }

        public static void Quit()
        {
            if (!s_quitRequested)
            {
                s_quitRequested = true;
                World.Quit();
            }
        }

        public static void LoadLevel(string name)
        {
            SceneManagement.SceneManager.LoadScene(name);
        }

        public static AsyncOperation LoadLevelAsync(string name)
        {
            return SceneManagement.SceneManager.LoadSceneAsync(name);
        }

        public static string loadedLevelName
        {
            get { return SceneManagement.SceneManager.GetActiveScene().name; }
        }
    }

    public static class Debug
    {
        public static bool isDebugBuild
        {
            get { return AndroidJavaObject.Device("developmentbuild") == "1"; }
        }

        private static string Text(object message)
        {
            return message == null ? "Null" : message.ToString();
        }

        private static void Write(string text, LogType type)
        {
            Console.WriteLine(text);
            // Listeners get the text with its Warning: or Error: prefix and always an empty stack
            // trace here, unlike Unity, which hands them the message as logged and, depending on
            // its stack trace settings, a stack trace.
            Application.RaiseLog(text, string.Empty, type);
        }

        public static void Log(object message) { Write(Text(message), LogType.Log); }
        public static void LogWarning(object message) { Write("Warning: " + Text(message), LogType.Warning); }
        public static void LogError(object message) { Write("Error: " + Text(message), LogType.Error); }

        // A logged (caught) exception is printed like Unity's console shows it; it is not a crash.
        public static void LogException(Exception exception)
        {
            Write("Exception (logged): " + exception, LogType.Exception);
        }

        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }

    public enum FullScreenMovieControlMode
    {
        CancelOnInput = 2,
        Hidden = 3
    }

    public static class Handheld
    {
        // No video plays here; the call returns at once as if the movie had ended.
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode)
        {
            return true;
        }
    }
}
