using System;
using System.Collections.Generic;

namespace Framework.Common
{
    /// <summary>
    /// Dispatches events to the listeners of their eventType and to the listeners of any event.
    /// Listeners may be added or removed while an event is being raised: each Raise works on a copy
    /// of the lists, so a change counts from the next Raise.
    /// </summary>
    public class EventMessenger : IDisposable
    {
        private readonly Dictionary<int, List<Action<IEvent>>> _listeners = new Dictionary<int, List<Action<IEvent>>>();
        private readonly List<Action<IEvent>> _anyEventListeners = new List<Action<IEvent>>();

        public bool isDisposed { get; private set; }

        public void AddListener(int eventType, Action<IEvent> listener)
        {
            List<Action<IEvent>> list;
            if (!_listeners.TryGetValue(eventType, out list))
            {
                list = new List<Action<IEvent>>();
                _listeners.Add(eventType, list);
            }
            list.Add(listener);
        }

        public void RemoveListener(int eventType, Action<IEvent> listener)
        {
            List<Action<IEvent>> list;
            if (_listeners.TryGetValue(eventType, out list))
            {
                list.Remove(listener);
            }
        }

        public void AddAnyEventListener(Action<IEvent> listener)
        {
            _anyEventListeners.Add(listener);
        }

        public void RemoveAnyEventListener(Action<IEvent> listener)
        {
            _anyEventListeners.Remove(listener);
        }

        public void Raise(IEvent e)
        {
            if (isDisposed)
            {
                return;
            }

            List<Action<IEvent>> list;
            if (_listeners.TryGetValue(e.eventType, out list))
            {
                foreach (var listener in list.ToArray())
                {
                    listener(e);
                }
            }

            foreach (var listener in _anyEventListeners.ToArray())
            {
                listener(e);
            }
        }

        public void Dispose()
        {
            if (isDisposed)
            {
                return;
            }
            isDisposed = true;

            _listeners.Clear();
            _anyEventListeners.Clear();
        }
    }
}
