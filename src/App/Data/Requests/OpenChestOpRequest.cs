/*
 * Protobuf request for the OpenChest operation that carries no payload and is identified only by
 * the op code set in its constructor. MakeClone copies the base fields through the
 * CopyParametersTo it inherits.
 */
using Framework.Photon;
using ProtoBuf;

namespace App.Data.Requests
{
    [ProtoContract]
    public class OpenChestOpRequest: ProtoOperationRequest
    {
        public OpenChestOpRequest(): base()
        {
            this.opCode = (int)OpCode.OpenChest;
        }

        public override ProtoOperationRequest MakeClone()
        {
            var opRequest = new OpenChestOpRequest();
            CopyParametersTo(opRequest);
            return opRequest;
        }

        public override string ToString ()
        {
            return string.Format("[OpenChestOpRequest opCode={0}, roomId={1}, requestId={2}]",
                opCode, roomId, requestId);
        }
    }
}
