// Stand-in for the network between the Photon client library and its servers: the server
// applications of this process, registered by address and application name, and their
// connections to the client peers. An application answers and sends events through its
// ServerConnection; the peer hands them to its listener on its next Service.
using System.Collections.Generic;
using System.Linq;

namespace ExitGames.Client.Photon
{
    public interface IServerApplication
    {
        void OnConnect(ServerConnection connection);
        void OnOperationRequest(ServerConnection connection, byte operationCode, Dictionary<byte, object> parameters);
        void OnDisconnect(ServerConnection connection);
    }

    public sealed class ServerConnection
    {
        private readonly PhotonPeer _peer;

        internal ServerConnection(PhotonPeer peer, IServerApplication application)
        {
            _peer = peer;
            this.application = application;
            isConnected = true;
        }

        internal IServerApplication application { get; private set; }

        public bool isConnected { get; private set; }

        /// <summary>
        /// What the application keeps about this client, such as who it is.
        /// </summary>
        public object userData;

        public void SendOperationResponse(OperationResponse response)
        {
            if (!isConnected)
                return;
            var copy = new OperationResponse { OperationCode = response.OperationCode, ReturnCode = response.ReturnCode, Parameters = PhotonPeer.Copy(response.Parameters) };
            _peer.Deliver(() => _peer.listener.OnOperationResponse(copy));
        }

        public void SendEvent(EventData eventData)
        {
            if (!isConnected)
                return;
            var copy = new EventData { Code = eventData.Code, Parameters = PhotonPeer.Copy(eventData.Parameters) };
            _peer.Deliver(() => _peer.listener.OnEvent(copy));
        }

        /// <summary>
        /// The server drops the client, which hears Disconnect.
        /// </summary>
        public void Disconnect()
        {
            if (!Close())
                return;
            application.OnDisconnect(this);
            _peer.Deliver(() => _peer.listener.OnStatusChanged(StatusCode.Disconnect));
        }

        internal bool Close()
        {
            if (!isConnected)
                return false;
            isConnected = false;
            LoopbackServer.Remove(this);
            return true;
        }
    }

    public static class LoopbackServer
    {
        private static readonly Dictionary<string, IServerApplication> _applications = new Dictionary<string, IServerApplication>();
        private static readonly List<ServerConnection> _connections = new List<ServerConnection>();

        public static void Register(string address, string applicationName, IServerApplication application)
        {
            _applications[address + "/" + applicationName] = application;
        }

        /// <summary>
        /// The application stops; its clients are disconnected.
        /// </summary>
        public static void Unregister(string address, string applicationName)
        {
            IServerApplication application;
            if (!_applications.TryGetValue(address + "/" + applicationName, out application))
                return;
            _applications.Remove(address + "/" + applicationName);
            foreach (var connection in _connections.Where(c => c.application == application).ToList())
                connection.Disconnect();
        }

        internal static IServerApplication Find(string address, string applicationName)
        {
            IServerApplication application;
            return _applications.TryGetValue(address + "/" + applicationName, out application) ? application : null;
        }

        internal static void Add(ServerConnection connection)
        {
            _connections.Add(connection);
        }

        internal static void Remove(ServerConnection connection)
        {
            _connections.Remove(connection);
        }
    }
}
