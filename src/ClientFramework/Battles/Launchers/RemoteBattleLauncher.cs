using System;
using ClientFramework.Lobby;

namespace ClientFramework.Battles.Launchers
{
    public class RemoteBattleLauncher : BattleLauncherBase
    {
        public void Initialize(string battleId, LobbyMediator lobbyMediator, BattleMediator battleMediator, Action<Battle> onBattleStarting, Action<Battle> onBattleComplete)
        {
            Initialize(onBattleStarting, onBattleComplete);
        }

        public override void Launch()
        {
            throw new NotImplementedException();
        }
    }
}
