using System;
using System.Collections.Generic;
using System.Linq;
using Framework.Common;
using Framework.Photon;

namespace ClientFramework.Server
{
    /// <summary>
    /// A server as the client sees it: operations go out with a requestId and come back as
    /// responses with the same requestId; server events and the connection's status events come
    /// out of eventMessenger. The transport is the subclass's: this base connects to nothing.
    /// </summary>
    public abstract class BasicServerProxy : PumpBehaviour
    {
        public const int CONNECTED = 20201;
        public const int CONNECTION_ERROR = 20202;
        public const int AUTHENTICATED = 20204;

        private readonly Dictionary<int, ServerOperation> _operations = new Dictionary<int, ServerOperation>();
        private int _nextRequestId = 1;

        public EventMessenger eventMessenger { get; private set; }
        public bool isConnected { get; protected set; }

        /// <summary>
        /// The server's clock in DateTime ticks: the local clock moved by serverTimeOffset.
        /// </summary>
        public long serverTime
        {
            get { return DateTime.Now.Ticks + serverTimeOffset; }
        }

        public long serverTimeOffset { get; set; }

        protected override void Awake()
        {
            base.Awake();
            eventMessenger = new EventMessenger();
            Initialize();
        }

        /// <summary>
        /// With nothing to connect to, the connection is made at once.
        /// </summary>
        public virtual void Connect(string serverUrl, string appId, bool authenticate)
        {
            isConnected = true;
            eventMessenger.Raise(new SimpleEvent(CONNECTED));
            if (authenticate) eventMessenger.Raise(new SimpleEvent(AUTHENTICATED));
        }

        /// <summary>
        /// The operation is kept before its request goes out, so an answer that comes at once finds
        /// it.
        /// </summary>
        public void AddServerOperation(ServerOperation operation)
        {
            operation.request.requestId = _nextRequestId++;
            _operations.Add(operation.request.requestId, operation);
            SendProtoOperationRequest(operation.request);
        }

        protected abstract void SendProtoOperationRequest(ProtoOperationRequest request);

        protected void ProcessProtoOperationResponse(ProtoOperationResponse response)
        {
            ServerOperation operation;
            if (!_operations.TryGetValue(response.requestId, out operation)) return;
            _operations.Remove(response.requestId);
            operation.Finish(response);
        }

        /// <summary>
        /// The connection is gone: the operations still waiting end without a response.
        /// </summary>
        protected void FailOperations()
        {
            var operations = _operations.Values.ToList();
            _operations.Clear();
            foreach (var operation in operations)
            {
                operation.Finish(null);
            }
        }

        public override void Dispose()
        {
            if (isDisposed) return;
            isConnected = false;
            _operations.Clear();
            base.Dispose();
            eventMessenger.Dispose();
        }
    }
}
