using System;
using ClientFramework.Lobby;
using Framework.Common;
using Framework.Photon.Data.Battle;

namespace ClientFramework.Battles.Launchers
{
    /// <summary>
    /// Shows a battle that runs on the battle server: the battle, its visualization and a
    /// RemoteGameSimulation are made first, and the server's room is joined last, so the first
    /// event finds the battle. Launch resumes a running battle that the lobby reported.
    /// </summary>
    public class RemoteBattleLauncher : BattleLauncherBase
    {
        private string _battleId;
        protected LobbyMediator _lobbyMediator;
        protected BattleMediator _battleMediator;
        private Battle _battle;

        public void Initialize(string battleId, LobbyMediator lobbyMediator, BattleMediator battleMediator, Action<Battle> onBattleStarting, Action<Battle> onBattleComplete)
        {
            _battleId = battleId;
            Initialize(lobbyMediator, battleMediator, onBattleStarting, onBattleComplete);
        }

        protected void Initialize(LobbyMediator lobbyMediator, BattleMediator battleMediator, Action<Battle> onBattleStarting, Action<Battle> onBattleComplete)
        {
            _lobbyMediator = lobbyMediator;
            _battleMediator = battleMediator;
            Initialize(onBattleStarting, onBattleComplete);
        }

        public override void Launch()
        {
            var info = _lobbyMediator.lobbyInfoCollection.GetUserBattleLobbies().Find(b => b.id == _battleId);
            StartRemoteBattle(true, info != null ? info.data : null);
        }

        protected void StartRemoteBattle(bool success, BattleLobbyData battleLobbyData)
        {
            if (isDisposed) return;
            if (!success || battleLobbyData == null)
            {
                DebugUtils.LogWarning("No battle to launch");
                Dispose();
                return;
            }

            _battle = _battleMediator.CreateBattle();
            _battle.onBattleStarting = OnBattleStarting;
            _battle.onBattleComplete = OnBattleComplete;

            var description = battleLobbyData.battleDescription;
            var simulation = new RemoteGameSimulation(battleLobbyData.battleId, _battleMediator.server);
            var visualization = _battleMediator.gameCoordinators[description.gameType].CreateGameVisualization(simulation, description);
            _battle.StartBattle(simulation, visualization);
            _battleMediator.server.JoinBattle(battleLobbyData.battleId, (joined, battleId) =>
            {
                if (!joined) DebugUtils.LogWarning("Join battle " + battleId + " failed");
            });
        }

        public override void Dispose()
        {
            if (isDisposed) return;
            if (_battle != null)
            {
                // The same order as LocalBattleLauncher: the mediator lets go of the battle, which
                // then ends; the server's room is left.
                _battle.onBattleComplete = null;
                _battleMediator.RemoveBattle(_battle);
                _battleMediator.server.LeaveBattle(_battle.id, null);
                _battle.Dispose();
                _battle = null;
            }
            _lobbyMediator = null;
            _battleMediator = null;
            base.Dispose();
        }
    }
}
