namespace Framework.Common
{
    /// <summary>
    /// Anything an EventMessenger can raise; listeners are keyed by eventType.
    /// </summary>
    public interface IEvent
    {
        int eventType { get; }
    }
}
