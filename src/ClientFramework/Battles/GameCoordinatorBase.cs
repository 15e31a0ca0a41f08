/*
 * Abstract factory for one game type. It describes the local player and builds the simulation and
 * its visualization from a battle description.
 */
using Framework.GameCore;
using Framework.Photon.Data.Battle;

namespace ClientFramework.Battles
{
    public abstract class GameCoordinatorBase
    {
        /// <summary>
        /// Game type this coordinator serves; launchers find coordinators by the description's
        /// gameType.
        /// </summary>
        public string gameType;

        public abstract PlayerDescriptionBase GetPlayerDescription();

        public abstract IGameSimulation CreateGameSimulation(string battleId, BattleDescriptionBase battleDescription);

        public abstract GameVisualizationBase CreateGameVisualization(IGameSimulation simulation, BattleDescriptionBase battleDescription);
    }
}
