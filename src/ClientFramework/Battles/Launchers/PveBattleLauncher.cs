using System;
using ClientFramework.Lobby;
using Framework.Photon.Data.Battle;

namespace ClientFramework.Battles.Launchers
{
    /// <summary>
    /// A battle of the client's own description, which the lobby creates on the battle server.
    /// </summary>
    public class PveBattleLauncher : RemoteBattleLauncher
    {
        private BattleDescriptionBase _battleDescription;

        public void Initialize(BattleDescriptionBase battleDescription, LobbyMediator lobbyMediator, BattleMediator battleMediator, Action<Battle> onBattleStarting, Action<Battle> onBattleComplete)
        {
            _battleDescription = battleDescription;
            Initialize(lobbyMediator, battleMediator, onBattleStarting, onBattleComplete);
        }

        public override void Launch()
        {
            _lobbyMediator.CreateBattle(_battleDescription, StartRemoteBattle);
        }
    }
}
