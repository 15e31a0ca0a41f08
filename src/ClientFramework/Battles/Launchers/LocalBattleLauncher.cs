/*
 * Runs a battle locally. It asks the mediator for a new battle, looks up the coordinator for the
 * description's game type, has it build the simulation and visualization, and starts the battle.
 * Completion flows back through the base class, which disposes this launcher and so removes the
 * battle from the mediator.
 */
using System;
using Framework.Common;
using Framework.Common.Debugging;
using Framework.GameCore;
using Framework.Photon.Data.Battle;
using Framework.Photon.Requests;
using Framework.Photon.Responses;
using UnityEngine;

namespace ClientFramework.Battles.Launchers
{
    public class LocalBattleLauncher:BattleLauncherBase
    {
        private BattleDescriptionBase _battleDescription;
        private BattleMediator _battleMediator;
        private Battle _battle;

        /// <summary>
        /// Must be called before Launch.
        /// </summary>
        public void Initialize(BattleDescriptionBase battleDescription, BattleMediator battleMediator, Action<Battle> onBattleStarting, Action<Battle> onBattleComplete)
        {
            _battleDescription = battleDescription;
            _battleMediator = battleMediator;
            Initialize(onBattleStarting, onBattleComplete);
        }

        public override void Launch()
        {
            _battle = _battleMediator.CreateBattle();
            _battle.onBattleStarting = OnBattleStarting;
            _battle.onBattleComplete = OnBattleComplete;

            // The dictionary indexer throws KeyNotFoundException when no coordinator is registered
            // for the game type.
            GameCoordinatorBase gameCoordinator = _battleMediator.gameCoordinators[_battleDescription.gameType];
            // The simulation receives the battle's temporary id; StartBattle adopts the
            // simulation's own id if it differs.
            IGameSimulation gameSimulation = gameCoordinator.CreateGameSimulation(_battle.id, _battleDescription);

            GameVisualizationBase gameVisualization = gameCoordinator.CreateGameVisualization(gameSimulation, _battleDescription);
            _battle.StartBattle(gameSimulation, gameVisualization);
        }

        public override void Dispose()
        {
            if (isDisposed) return;
            if (_battle != null)
            {
                // Cleared first so that disposing the battle here does not report completion back
                // to this launcher.
                _battle.onBattleComplete = null;
                _battleMediator.RemoveBattle(_battle);
                _battle.Dispose();
                _battle = null;
            }
            _battleDescription = null;
            _battleMediator = null;
            base.Dispose();
        }
    }
}
