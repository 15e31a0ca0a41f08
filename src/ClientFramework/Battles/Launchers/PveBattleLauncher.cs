using System;
using ClientFramework.Lobby;

namespace ClientFramework.Battles.Launchers
{
    public class PveBattleLauncher : BattleLauncherBase
    {
        public void Initialize(Framework.Photon.Data.Battle.BattleDescriptionBase battleDescription, LobbyMediator lobbyMediator, BattleMediator battleMediator, Action<Battle> onBattleStarting, Action<Battle> onBattleComplete)
        {
            Initialize(onBattleStarting, onBattleComplete);
        }

        public override void Launch()
        {
            throw new NotImplementedException();
        }
    }
}
