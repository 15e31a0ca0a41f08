// Stand-in for the Unity engine's UnityEngine.Events: UnityAction and UnityEvent with its
// listeners.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private readonly List<UnityAction> _listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            _listeners.Add(call);
        }

        public void RemoveListener(UnityAction call)
        {
            _listeners.Remove(call);
        }

        /// <summary>
        /// Calls the listeners in the order they were added; a listener may add or remove
        /// listeners meanwhile.
        /// </summary>
        public void Invoke()
        {
            foreach (var listener in _listeners.ToArray())
                listener();
        }
    }
}
