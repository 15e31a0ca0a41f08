using Framework.Common.Debugging;

namespace Framework.Common
{
    /// <summary>
    /// The game's log: one line a message on the standard output.
    /// </summary>
    public static class DebugUtils
    {
        public static void Log(object message)
        {
            Log(message, DebugType.Default);
        }

        public static void Log(object message, DebugType debugType)
        {
            System.Console.WriteLine("[" + debugType + "] " + message);
        }

        public static void LogWarning(object message)
        {
            System.Console.WriteLine("[Warning] " + message);
        }
    }
}
