// Stand-in for the Unity engine's Application, Screen and Debug. No scene is loaded here:
// LoadLevel records the level's name and ends the objects not kept with DontDestroyOnLoad.
namespace UnityEngine
{
    public static class Application
    {
        public static bool isEditor
        {
            get { return false; }
        }

        public static bool runInBackground { get; set; }

        public static string loadedLevelName { get; private set; }

        public static void LoadLevel(string name)
        {
            loadedLevelName = name;
            PlayerLoop.UnloadScene();
        }

        public static void Quit()
        {
            PlayerLoop.Quit();
        }

        internal static void Reset()
        {
            loadedLevelName = null;
        }
    }

    public static class Screen
    {
        public static int width
        {
            get { return 768; }
        }

        public static int height
        {
            get { return 1024; }
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            System.Console.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            System.Console.WriteLine("Warning: " + message);
        }

        public static void LogError(object message)
        {
            System.Console.WriteLine("Error: " + message);
        }
    }
}
