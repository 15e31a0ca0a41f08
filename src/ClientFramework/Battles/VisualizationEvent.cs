using Framework.GameCore.Data.Events;

namespace ClientFramework.Battles
{
    /// <summary>
    /// Events of a GameVisualizationBase's messenger.
    /// </summary>
    public static class VisualizationEvent
    {
        /// <summary>
        /// The battle's end has been shown; the visualization raises the BattleFinishedGameEvent
        /// itself, so the two share their type.
        /// </summary>
        public const int BATTLE_FINISHED = BattleFinishedGameEvent.Id;
    }
}
