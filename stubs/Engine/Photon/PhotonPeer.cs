// Stand-in for the Photon client library (ExitGames.Client.Photon): a peer that connects to a
// server application by address and application name, sends operations with byte-keyed
// parameters, and hands what comes back (operation responses, events, status changes) to its
// listener when Service is called, once a frame. No network is used: the applications run in this
// process and are reached through LoopbackServer.
using System;
using System.Collections.Generic;
using System.Linq;

namespace ExitGames.Client.Photon
{
    public enum StatusCode
    {
        ExceptionOnConnect = 1023,
        Connect = 1024,
        Disconnect = 1025
    }

    public enum PeerStateValue
    {
        Disconnected,
        Connecting,
        Connected
    }

    public class OperationResponse
    {
        public byte OperationCode;
        public short ReturnCode;
        public Dictionary<byte, object> Parameters = new Dictionary<byte, object>();
    }

    public class EventData
    {
        public byte Code;
        public Dictionary<byte, object> Parameters = new Dictionary<byte, object>();
    }

    public interface IPhotonPeerListener
    {
        void OnOperationResponse(OperationResponse operationResponse);
        void OnEvent(EventData eventData);
        void OnStatusChanged(StatusCode statusCode);
    }

    public class PhotonPeer
    {
        private readonly IPhotonPeerListener _listener;
        private readonly Queue<Action> _incoming = new Queue<Action>();
        private ServerConnection _connection;

        public PhotonPeer(IPhotonPeerListener listener)
        {
            _listener = listener;
        }

        public PeerStateValue PeerState { get; private set; }

        /// <summary>
        /// Starts connecting; the listener hears Connect, or ExceptionOnConnect when no application
        /// of that name runs at the address.
        /// </summary>
        public bool Connect(string serverAddress, string applicationName)
        {
            if (PeerState != PeerStateValue.Disconnected)
                return false;
            PeerState = PeerStateValue.Connecting;
            var application = LoopbackServer.Find(serverAddress, applicationName);
            if (application == null)
            {
                Deliver(() =>
                {
                    PeerState = PeerStateValue.Disconnected;
                    _listener.OnStatusChanged(StatusCode.ExceptionOnConnect);
                });
                return true;
            }
            _connection = new ServerConnection(this, application);
            LoopbackServer.Add(_connection);
            application.OnConnect(_connection);
            Deliver(() =>
            {
                PeerState = PeerStateValue.Connected;
                _listener.OnStatusChanged(StatusCode.Connect);
            });
            return true;
        }

        public bool OpCustom(byte customOpCode, Dictionary<byte, object> customOpParameters, bool sendReliable)
        {
            if (PeerState != PeerStateValue.Connected || !_connection.isConnected)
                return false;
            _connection.application.OnOperationRequest(_connection, customOpCode, Copy(customOpParameters));
            return true;
        }

        /// <summary>
        /// Hands what has arrived to the listener, in order.
        /// </summary>
        public void Service()
        {
            while (_incoming.Count > 0)
                _incoming.Dequeue()();
        }

        public void Disconnect()
        {
            if (_connection == null)
                return;
            var connection = _connection;
            _connection = null;
            if (connection.Close())
                connection.application.OnDisconnect(connection);
            Deliver(() =>
            {
                PeerState = PeerStateValue.Disconnected;
                _listener.OnStatusChanged(StatusCode.Disconnect);
            });
        }

        internal void Deliver(Action message)
        {
            _incoming.Enqueue(message);
        }

        internal IPhotonPeerListener listener
        {
            get { return _listener; }
        }

        /// <summary>
        /// What crosses the wire is a copy: byte arrays are copied, so neither side shares them.
        /// </summary>
        internal static Dictionary<byte, object> Copy(Dictionary<byte, object> parameters)
        {
            return parameters.ToDictionary(p => p.Key, p => p.Value is byte[] ? ((byte[])p.Value).Clone() : p.Value);
        }
    }
}
