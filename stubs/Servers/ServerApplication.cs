// Stand-in for the game's server applications (Photon server apps): the part they share. A client
// connects through the loopback transport of the Photon stand-in; each operation carries a
// ProtoOperationRequest as protobuf bytes in parameter 0 and is answered with a
// ProtoOperationResponse of the same requestId, or with returnCode 1 when it cannot be done.
// Events go out as ProtoEvents the same way. Data is kept in memory only.
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Framework.Common;
using Framework.Photon;
using Framework.Photon.Requests;

namespace Servers
{
    public abstract class ServerApplication : IServerApplication
    {
        protected readonly List<ServerConnection> _connections = new List<ServerConnection>();

        public virtual void OnConnect(ServerConnection connection)
        {
            _connections.Add(connection);
        }

        public virtual void OnDisconnect(ServerConnection connection)
        {
            _connections.Remove(connection);
        }

        public void OnOperationRequest(ServerConnection connection, byte operationCode, Dictionary<byte, object> parameters)
        {
            var request = ProtobufUtils.DeserializeObject<ProtoOperationRequest>((byte[])parameters[0]);
            var authenticate = request as AuthenticateOpRequest;
            if (authenticate != null)
            {
                connection.userData = authenticate.authData.userId;
                Respond(connection, request, new ProtoOperationResponse());
                return;
            }
            var response = Handle(connection, request);
            if (response != null)
                Respond(connection, request, response);
        }

        /// <summary>
        /// The answer to a request, or null when the application answers later itself.
        /// </summary>
        protected abstract ProtoOperationResponse Handle(ServerConnection connection, ProtoOperationRequest request);

        public virtual void Update()
        {
        }

        /// <summary>
        /// The user that the connection logged in or authenticated as, or null.
        /// </summary>
        protected static string UserOf(ServerConnection connection)
        {
            return connection.userData as string;
        }

        protected static ProtoOperationResponse Failure()
        {
            return new ProtoOperationResponse { returnCode = 1 };
        }

        protected static void Respond(ServerConnection connection, ProtoOperationRequest request, ProtoOperationResponse response)
        {
            response.opCode = request.opCode;
            response.roomId = request.roomId;
            response.requestId = request.requestId;
            connection.SendOperationResponse(new OperationResponse
            {
                OperationCode = (byte)request.opCode,
                ReturnCode = response.returnCode,
                Parameters = { { 0, ProtobufUtils.SerializeObject(response) } }
            });
        }

        protected static void SendEvent(ServerConnection connection, ProtoEvent e)
        {
            connection.SendEvent(new EventData { Code = 1, Parameters = { { 0, ProtobufUtils.SerializeObject(e) } } });
        }
    }
}
