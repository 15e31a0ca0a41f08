namespace Framework.Common.Collections
{
    public static class AppValueCollectionEvent
    {
        /// <summary>
        /// A value of a ValueCollection was set; the event is a ValueSettedEvent.
        /// </summary>
        public const int VALUE_SETTED = 201;
    }
}
