using System;
using Framework.Photon;

namespace ClientFramework.Server
{
    /// <summary>
    /// A request and what became of it: success is true when its response came with returnCode 0.
    /// </summary>
    public class ServerOperation
    {
        private Action<ServerOperation> _onComplete;

        public ServerOperation(ProtoOperationRequest request, Action<ServerOperation> onComplete)
        {
            this.request = request;
            _onComplete = onComplete;
        }

        public ProtoOperationRequest request { get; private set; }
        public ProtoOperationResponse response { get; private set; }
        public bool success { get; private set; }

        /// <summary>
        /// Ends the operation with its response, or with null when none will come.
        /// </summary>
        public void Finish(ProtoOperationResponse response)
        {
            this.response = response;
            success = response != null && response.returnCode == 0;
            var onComplete = _onComplete;
            _onComplete = null;
            if (onComplete != null) onComplete(this);
        }
    }
}
