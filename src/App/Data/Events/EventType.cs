namespace App.Data.Events
{
    /// <summary>
    /// The event types of the game's DB server events.
    /// </summary>
    public enum EventType
    {
        BattleReward = 1001
    }
}
