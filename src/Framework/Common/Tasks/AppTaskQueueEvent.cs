namespace Framework.Common.Tasks
{
    public static class AppTaskQueueEvent
    {
        /// <summary>
        /// Every task of the queue has completed.
        /// </summary>
        public const int COMPLETE = 101;
    }
}
