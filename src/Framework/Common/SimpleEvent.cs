namespace Framework.Common
{
    /// <summary>
    /// An event that carries nothing but its type.
    /// </summary>
    public class SimpleEvent : IEvent
    {
        public SimpleEvent(int eventType)
        {
            this.eventType = eventType;
        }

        public int eventType { get; private set; }

        public override string ToString()
        {
            return "[SimpleEvent eventType=" + eventType + "]";
        }
    }
}
