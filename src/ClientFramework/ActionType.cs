namespace ClientFramework
{
    /// <summary>
    /// When an action added to ClientApplication runs each frame.
    /// </summary>
    public enum ActionType
    {
        Update,
        LateUpdate
    }
}
