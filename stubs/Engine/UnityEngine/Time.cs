// Stand-in for the Unity engine's Time: Time.time is the real clock's seconds since the start, read
// once a frame, and Time.deltaTime the seconds since the frame before.
using System.Diagnostics;

namespace UnityEngine
{
    public static class Time
    {
        private static readonly Stopwatch _clock = Stopwatch.StartNew();

        public static float time { get; private set; }
        public static float deltaTime { get; private set; }

        internal static void BeginFrame()
        {
            var now = (float)_clock.Elapsed.TotalSeconds;
            deltaTime = PlayerLoop.frameCount == 0 ? 0f : now - time;
            time = now;
        }
    }
}
