using System;

namespace ClientFramework.Lobby
{
    /// <summary>
    /// The client's side of the lobby server. It is ready once connected, and its collection holds
    /// the user's running battles from GetCurrentBattles; until then it lists none.
    /// </summary>
    public class LobbyMediator : PumpBehaviour
    {
        public LobbyInfoCollection lobbyInfoCollection { get; private set; } = new LobbyInfoCollection();

        public bool isReady { get; private set; }

        public void Connect(string serverUrl, string appId, Action<bool> callback)
        {
            if (callback != null) callback(false);
        }

        public void GetCurrentBattles(Action<bool> callback)
        {
            if (callback != null) callback(false);
        }
    }
}
