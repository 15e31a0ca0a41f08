/*
 * Connects the client to the DB server and runs its login and user-data requests through a server
 * proxy that it creates and owns. Awake initializes it once: the proxy is made and its connected
 * and error events are listened to. Connect stores a callback that the first of those events
 * answers. Login sets the proxy's clock offset from the server's answer, and serverTime reads it
 * from there.
 */
using System;
using ClientFramework.Server;
using Framework.Common;
using Framework.Photon.Data.Users;
using Framework.Photon.Requests.DB;
using Framework.Photon.Responses.DB;

namespace ClientFramework.DB
{
    /// <summary>
    /// The client's side of the DB server: connection, login and the user's data, over the proxy
    /// that CreateServerProxy makes on a child object "Server".
    /// </summary>
    public class DBMediator : PumpBehaviour
    {
        protected BasicServerProxy _server;
        private Action<bool> _onConnect;

        /// <summary>
        /// Read through _server, so it works only after Initialize; until a login succeeds the
        /// offset is zero and this is the local clock.
        /// </summary>
        public long serverTime
        {
            get { return _server.serverTime; }
        }

        protected override void Awake()
        {
            base.Awake();
            Initialize();
        }

        protected override bool Initialize()
        {
            if (!base.Initialize()) return false;

            // The listeners go on before any Connect, so events that Connect raises while it runs
            // still reach them.
            _server = CreateServerProxy();
            _server.eventMessenger.AddListener(BasicServerProxy.CONNECTED, OnConnected);
            _server.eventMessenger.AddListener(BasicServerProxy.CONNECTION_ERROR, OnConnectionError);
            return true;
        }

        protected virtual BasicServerProxy CreateServerProxy()
        {
            // Virtual so that a subclass can supply a different proxy; by default it is a
            // ServerProxy on a new child object named Server.
            return GameObjectUtils.CreateObject<ServerProxy>("Server", transform);
        }

        public void Connect(string serverUrl, string appId, Action<bool> callback)
        {
            // Only one callback waits at a time; a second Connect before an answer replaces the
            // first, which is then never called.
            _onConnect = callback;
            _server.Connect(serverUrl, appId, false);
        }

        private void OnConnected(IEvent e)
        {
            CallConnectCallback(true);
        }

        protected virtual void OnConnectionError(IEvent e)
        {
            DebugUtils.LogWarning("DB server connection error");
            CallConnectCallback(false);
        }

        private void CallConnectCallback(bool success)
        {
            // Cleared before the call, so a second event, or a Connect made from inside the
            // callback, cannot run the same callback twice.
            var callback = _onConnect;
            _onConnect = null;
            if (callback != null) callback(success);
        }

        /// <summary>
        /// The callback gets the auth data on success; the server's clock is taken from the
        /// answer.
        /// </summary>
        public void Login(UserLoginData loginData, string appVersion, Action<bool, UserAuthData> callback)
        {
            var request = new LoginOpRequest { loginData = loginData, appVersion = appVersion };
            _server.AddServerOperation(new ServerOperation(request, op =>
            {
                var response = op.response as LoginOpResponse;
                if (!op.success || response == null)
                {
                    if (callback != null) callback(false, null);
                    return;
                }
                // Example: a timeStamp of 5000 against local ticks of 4000 stores 1000, and
                // serverTime is then the local clock plus 1000 ticks.
                _server.serverTimeOffset = response.timeStamp - DateTime.Now.Ticks;
                if (callback != null) callback(true, response.authData);
            }));
        }

        public void GetUserData(Action<bool, AppUserData> callback)
        {
            _server.AddServerOperation(new ServerOperation(new GetUserDataOpRequest(), op =>
            {
                var response = op.response as GetUserDataOpResponse;
                // Success needs both a successful operation and a response of this type; userData
                // is passed whenever such a response came.
                if (callback != null) callback(op.success && response != null, response != null ? response.userData : null);
            }));
        }

        public override void Dispose()
        {
            if (isDisposed) return;
            if (_server != null)
            {
                _server.Dispose();
                _server = null;
            }
            _onConnect = null;
            base.Dispose();
        }
    }
}
