// Stand-in for the Unity engine's coroutines: Coroutine, YieldInstruction and WaitForSeconds. A
// coroutine runs to its first yield when started; `yield return null` resumes it on the next
// frame and WaitForSeconds once that much Time.time has passed.
using System.Collections;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        private readonly IEnumerator _routine;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            _routine = routine;
        }

        internal MonoBehaviour owner { get; private set; }
        internal bool isDone { get; private set; }
        internal float resumeTime { get; private set; }
        internal int lastFrame { get; private set; }

        internal void Step()
        {
            lastFrame = PlayerLoop.frameCount;
            try
            {
                isDone = !_routine.MoveNext();
            }
            catch (System.Exception e)
            {
                isDone = true;
                PlayerLoop.ReportException(e);
                return;
            }
            var wait = isDone ? null : _routine.Current as WaitForSeconds;
            resumeTime = wait != null ? Time.time + wait.seconds : 0f;
        }
    }
}
