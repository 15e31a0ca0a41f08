using System.Collections.Generic;
using System.Linq;

namespace ClientFramework.Lobby
{
    /// <summary>
    /// The battles that the lobby reported for this user.
    /// </summary>
    public class LobbyInfoCollection
    {
        private readonly List<BattleLobbyInfo> _battles = new List<BattleLobbyInfo>();

        public void SetUserBattleLobbies(IEnumerable<BattleLobbyInfo> battles)
        {
            _battles.Clear();
            _battles.AddRange(battles);
        }

        public List<BattleLobbyInfo> GetUserBattleLobbies()
        {
            return _battles.ToList();
        }
    }
}
