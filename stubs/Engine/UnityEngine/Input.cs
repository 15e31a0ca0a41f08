// Stand-in for the Unity engine's Input: the keys released this frame and the mouse position. The
// player (or a test) gives them with ReleaseKey and mousePosition before a frame runs.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        Space = 32,
        Escape = 27
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> _keysUp = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; set; }

        public static bool GetKeyUp(KeyCode key)
        {
            return _keysUp.Contains(key);
        }

        /// <summary>
        /// The key counts as released during the next frame.
        /// </summary>
        public static void ReleaseKey(KeyCode key)
        {
            _keysUp.Add(key);
        }

        internal static void EndFrame()
        {
            _keysUp.Clear();
        }
    }
}
