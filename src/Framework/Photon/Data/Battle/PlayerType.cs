/*
 * Tells whether a battle player is a person or the AI.
 */
namespace Framework.Photon.Data.Battle
{
    public enum PlayerType
    {
        Player,
        AI
    }
}
