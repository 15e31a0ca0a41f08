/*
 * Holds integer counters by string key. Each write goes through SetValue, which stores the value
 * and then raises a ValueSettedEvent on this collection's own messenger. AddValue and SetValues
 * are built on SetValue, so they raise one event for each key.
 */
using System.Collections.Generic;

namespace Framework.Common.Collections
{
    /// <summary>
    /// Counters by key, such as a user's resources; a missing key counts 0. Every change raises
    /// VALUE_SETTED.
    /// </summary>
    public class ValueCollection
    {
        public class ValueSettedEvent : IEvent
        {
            public string key;
            public int value;

            public int eventType
            {
                get { return AppValueCollectionEvent.VALUE_SETTED; }
            }
        }

        private readonly Dictionary<string, int> _values = new Dictionary<string, int>();

        public EventMessenger eventMessenger { get; private set; }

        public ValueCollection()
        {
            eventMessenger = new EventMessenger();
        }

        public int GetValue(string key)
        {
            int value;
            // A missing key reads as 0 without being stored.
            return _values.TryGetValue(key, out value) ? value : 0;
        }

        public void SetValue(string key, int value)
        {
            // The event is raised even when the new value equals the old one.
            _values[key] = value;
            eventMessenger.Raise(new ValueSettedEvent { key = key, value = value });
        }

        public void AddValue(string key, int amount)
        {
            // Example: with "gold" missing, AddValue("gold", 5) stores 5, and then
            // AddValue("gold", -2) stores 3. No lower bound is enforced.
            SetValue(key, GetValue(key) + amount);
        }

        public void SetValues(Dictionary<string, int> values)
        {
            foreach (var pair in values)
            {
                // Keys that are absent from the given dictionary keep their current values; this
                // merges rather than replaces.
                SetValue(pair.Key, pair.Value);
            }
        }

        public Dictionary<string, int> GetAllValues()
        {
            // A copy is returned, so changing it neither affects the stored values nor raises
            // events.
            return new Dictionary<string, int>(_values);
        }
    }
}
