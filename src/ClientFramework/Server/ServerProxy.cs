using System.Collections.Generic;
using ClientFramework.App;
using ExitGames.Client.Photon;
using Framework.Common;
using Framework.Photon;
using Framework.Photon.Requests;

namespace ClientFramework.Server
{
    /// <summary>
    /// A server reached through a Photon peer: each request goes out as protobuf bytes in
    /// parameter 0 of an operation, and responses and events come back the same way, once a frame.
    /// With authenticate, the app user's auth data is sent after connecting, and AUTHENTICATED
    /// follows its answer; a failed connection, or a lost one, raises CONNECTION_ERROR.
    /// </summary>
    public class ServerProxy : BasicServerProxy, IPhotonPeerListener
    {
        private PhotonPeer _peer;
        private bool _authenticate;

        public override void Connect(string serverUrl, string appId, bool authenticate)
        {
            _authenticate = authenticate;
            _peer = new PhotonPeer(this);
            if (!_peer.Connect(serverUrl, appId)) OnStatusChanged(StatusCode.ExceptionOnConnect);
        }

        protected override void Update()
        {
            if (_peer != null) _peer.Service();
        }

        protected override void SendProtoOperationRequest(ProtoOperationRequest request)
        {
            var parameters = new Dictionary<byte, object> { { 0, ProtobufUtils.SerializeObject(request) } };
            if (!isConnected || !_peer.OpCustom((byte)request.opCode, parameters, true)) FailOperations();
        }

        public void OnStatusChanged(StatusCode statusCode)
        {
            if (statusCode != StatusCode.Connect)
            {
                isConnected = false;
                FailOperations();
                eventMessenger.Raise(new SimpleEvent(CONNECTION_ERROR));
                return;
            }

            isConnected = true;
            eventMessenger.Raise(new SimpleEvent(CONNECTED));
            if (!_authenticate) return;

            var request = new AuthenticateOpRequest { authData = ClientApplication.instance.appUser.GetAuthData() };
            AddServerOperation(new ServerOperation(request, op =>
            {
                eventMessenger.Raise(new SimpleEvent(op.success ? AUTHENTICATED : CONNECTION_ERROR));
            }));
        }

        public void OnOperationResponse(OperationResponse operationResponse)
        {
            ProcessProtoOperationResponse(ProtobufUtils.DeserializeObject<ProtoOperationResponse>((byte[])operationResponse.Parameters[0]));
        }

        public void OnEvent(EventData eventData)
        {
            eventMessenger.Raise(ProtobufUtils.DeserializeObject<ProtoEvent>((byte[])eventData.Parameters[0]));
        }

        public override void Dispose()
        {
            if (isDisposed) return;
            if (_peer != null)
            {
                _peer.Disconnect();
                _peer = null;
            }
            base.Dispose();
        }
    }
}
