using System;
using Framework.Common;
using Framework.GameCore;
using Framework.GameCore.Data;

namespace ClientFramework.Battles
{
    /// <summary>
    /// A battle that the battle server runs, as the client sees it: commands go to the server, and
    /// the server's events are raised on eventMessenger by BattleMediator.OnGameEvent.
    /// </summary>
    public class RemoteGameSimulation : IGameSimulation
    {
        private BattleServerProxy _server;

        public RemoteGameSimulation(string battleId, BattleServerProxy server)
        {
            this.battleId = battleId;
            _server = server;
            eventMessenger = new EventMessenger();
        }

        public string battleId { get; private set; }
        public EventMessenger eventMessenger { get; private set; }
        public bool isDisposed { get; private set; }

        public void Start()
        {
        }

        public void Update()
        {
        }

        public void AddGameCommand(GameCommandBase command, Action<bool> onCompleteCallback)
        {
            _server.SendGameCommand(command, onCompleteCallback);
        }

        public void Dispose()
        {
            if (isDisposed) return;
            isDisposed = true;
            eventMessenger.Dispose();
            _server = null;
        }
    }
}
