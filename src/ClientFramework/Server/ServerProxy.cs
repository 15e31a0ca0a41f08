using Framework.Photon;

namespace ClientFramework.Server
{
    public class ServerProxy : BasicServerProxy
    {
        public override void Connect(string serverUrl, string appId, bool authenticate)
        {
            eventMessenger.Raise(new Framework.Common.SimpleEvent(CONNECTION_ERROR));
        }

        protected override void SendProtoOperationRequest(ProtoOperationRequest request)
        {
            FailOperations();
        }
    }
}
