// Stand-in for the Unity engine's Application, Debug, Resources, TextAsset and AsyncOperation.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public static string dataPath { get { return Path.Combine(AppContext.BaseDirectory, "Assets"); } }
        public static string persistentDataPath { get { return Path.Combine(AppContext.BaseDirectory, "PersistentData"); } }
        public static int targetFrameRate = -1;
        /// <summary>
        /// Always false here, whereas Unity reports true while a level is still loading.
        /// </summary>
        public static bool isLoadingLevel { get { return false; } }
        public static int loadedLevel { get; private set; }
        // The last URL the game asked to open (the host part reads it; there is no browser here).
        public static string lastOpenedURL { get; private set; }

        public static void OpenURL(string url)
        {
            lastOpenedURL = url;
            Console.WriteLine("OpenURL: " + url);
        }
        /// <summary>
        /// Only the index is recorded and no scene is loaded, unlike Unity.
        /// </summary>
        public static void LoadLevel(int index) { loadedLevel = index; }
        public static AsyncOperation LoadLevelAsync(int index) { loadedLevel = index; return new AsyncOperation(); }
        internal static void Reset() { loadedLevel = 0; lastOpenedURL = null; targetFrameRate = -1; }
    }

    public class AsyncOperation : YieldInstruction
    {
        /// <summary>
        /// Always done and at full progress, unlike Unity, where these follow the running
        /// operation.
        /// </summary>
        public bool isDone { get { return true; } }
        public float progress { get { return 1f; } }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
        public static void LogException(Exception exception) { Console.WriteLine("Exception: " + exception); }
        public static void LogException(Exception exception, Object context) { LogException(exception); }
    }

    public class TextAsset : Object
    {
        public string text { get; private set; }
        public TextAsset(string text) { this.text = text; }
    }

    public static class Resources
    {
        // A path "X/setup" is the file Assets/Resources/X/setup.txt beside the program; null when missing.
        public static Object Load(string path)
        {
            string file = Path.Combine(Application.dataPath, "Resources", path + ".txt");
            return File.Exists(file) ? new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) } : null;
        }
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
    }
}
