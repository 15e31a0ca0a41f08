using Framework.Common;
using Framework.Photon.Data.Battle;

namespace ClientFramework.Lobby
{
    /// <summary>
    /// A battle the lobby told of, by its battle id.
    /// </summary>
    public class BattleLobbyInfo : IHaveID<string>
    {
        public BattleLobbyInfo(BattleLobbyData data)
        {
            this.data = data;
        }

        public BattleLobbyData data { get; private set; }

        public string id
        {
            get { return data.battleId; }
        }
    }
}
