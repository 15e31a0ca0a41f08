/*
 * Lifecycle stages of a game simulation, ending in Finished and then Disposed.
 */
namespace Framework.GameCore
{
    public enum GameState
    {
        NotInit,
        WaitStart,
        ProcessCommand,
        Finished,
        Disposed
    }
}
