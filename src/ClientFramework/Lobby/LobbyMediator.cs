/*
 * Connects the client to the lobby server and asks it for the user's running battles and for new
 * PvE or PvP battles. Connect creates the server proxy and asks for authentication, so isReady
 * comes with the authenticated event rather than the connected one, and a connection error clears
 * it. Every request goes through that proxy, so Connect must come first. On success
 * GetCurrentBattles replaces the collection's contents, and RemoteBattleLauncher.Launch searches
 * them by battle id.
 */
using System;
using System.Linq;
using ClientFramework.Server;
using Framework.Common;
using Framework.Photon.Data.Battle;
using Framework.Photon.Requests;
using Framework.Photon.Responses;

namespace ClientFramework.Lobby
{
    /// <summary>
    /// The client's side of the lobby server. It is ready once connected and authenticated; its
    /// collection holds the user's running battles from GetCurrentBattles, and lists none until
    /// then.
    /// </summary>
    public class LobbyMediator : PumpBehaviour
    {
        private ServerProxy _server;
        private Action<bool> _onConnect;

        /// <summary>
        /// One collection lasts the mediator's whole life; only its contents are replaced, so any
        /// reference to it stays current.
        /// </summary>
        public LobbyInfoCollection lobbyInfoCollection { get; private set; } = new LobbyInfoCollection();

        public bool isReady { get; private set; }

        public void Connect(string serverUrl, string appId, Action<bool> callback)
        {
            _onConnect = callback;
            // The proxy is made here, not in Awake; the listeners go on before Connect, so events
            // raised during Connect are heard.
            _server = GameObjectUtils.CreateObject<ServerProxy>("Server", transform);
            _server.eventMessenger.AddListener(BasicServerProxy.AUTHENTICATED, OnAuthenticated);
            _server.eventMessenger.AddListener(BasicServerProxy.CONNECTION_ERROR, OnConnectionError);
            _server.Connect(serverUrl, appId, true);
        }

        private void OnAuthenticated(IEvent e)
        {
            isReady = true;
            CallConnectCallback(true);
        }

        private void OnConnectionError(IEvent e)
        {
            isReady = false;
            // Also clears a readiness that an earlier authentication had set.
            CallConnectCallback(false);
        }

        private void CallConnectCallback(bool success)
        {
            var callback = _onConnect;
            _onConnect = null;
            if (callback != null) callback(success);
        }

        public void GetCurrentBattles(Action<bool> callback)
        {
            _server.AddServerOperation(new ServerOperation(new GetCurrentBattlesOpRequest(), op =>
            {
                var response = op.response as GetCurrentBattlesOpResponse;
                if (op.success && response != null)
                {
                    // The whole list is replaced on success; on failure the earlier list stays as
                    // it was.
                    lobbyInfoCollection.SetUserBattleLobbies(response.battles.Select(b => new BattleLobbyInfo(b)));
                }
                if (callback != null) callback(op.success && response != null);
            }));
        }

        /// <summary>
        /// A battle of this description on the battle server, as a PvE battle.
        /// </summary>
        public void CreateBattle(BattleDescriptionBase battleDescription, Action<bool, BattleLobbyData> callback)
        {
            AddLobbyRoomOperation(new CreateBattleOpRequest { battleDescription = battleDescription }, callback);
        }

        /// <summary>
        /// A PvP battle of the game type; the callback comes once the player is matched.
        /// </summary>
        public void JoinLobbyRoom(string gameType, PlayerDescriptionBase playerDescription, Action<bool, BattleLobbyData> callback)
        {
            AddLobbyRoomOperation(new JoinLobbyRoomOpRequest { gameType = gameType, playerDescription = playerDescription }, callback);
        }

        private void AddLobbyRoomOperation(Framework.Photon.ProtoOperationRequest request, Action<bool, BattleLobbyData> callback)
        {
            _server.AddServerOperation(new ServerOperation(request, op =>
            {
                // The answer to either request is read as a JoinLobbyRoomOpResponse; any other
                // answer type, or a failed operation, yields null data.
                var response = op.response as JoinLobbyRoomOpResponse;
                var data = op.success && response != null ? response.battleLobbyData : null;
                // Success means battle data came back, so a successful operation without data
                // still reports false; StartRemoteBattle treats null data as nothing to launch.
                if (callback != null) callback(data != null, data);
            }));
        }

        public override void Dispose()
        {
            if (isDisposed) return;
            // isReady is cleared before the proxy is disposed, and the base Dispose then destroys
            // the game object.
            isReady = false;
            _onConnect = null;
            if (_server != null)
            {
                _server.Dispose();
                _server = null;
            }
            base.Dispose();
        }
    }
}
