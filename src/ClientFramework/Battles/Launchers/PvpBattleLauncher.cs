using System;
using ClientFramework.Lobby;

namespace ClientFramework.Battles.Launchers
{
    /// <summary>
    /// A battle against other players of the game type, once the lobby has matched the player.
    /// </summary>
    public class PvpBattleLauncher : RemoteBattleLauncher
    {
        private string _gameType;

        public void Initialize(string gameType, LobbyMediator lobbyMediator, BattleMediator battleMediator, Action<Battle> onBattleStarting, Action<Battle> onBattleComplete)
        {
            _gameType = gameType;
            Initialize(lobbyMediator, battleMediator, onBattleStarting, onBattleComplete);
        }

        public override void Launch()
        {
            var playerDescription = _battleMediator.gameCoordinators[_gameType].GetPlayerDescription();
            _lobbyMediator.JoinLobbyRoom(_gameType, playerDescription, StartRemoteBattle);
        }
    }
}
