/*
 * Protobuf request for the ChargeChests operation that carries no payload; only the op code set in
 * the constructor tells it apart. MakeClone relies on the base CopyParametersTo, since this class
 * adds no fields to copy.
 */
using Framework.Photon;
using ProtoBuf;

namespace App.Data.Requests
{
    [ProtoContract]
    public class ChargeChestsOpRequest: ProtoOperationRequest
    {
        public ChargeChestsOpRequest(): base()
        {
            this.opCode = (int)OpCode.ChargeChests;
        }

        public override ProtoOperationRequest MakeClone()
        {
            var opRequest = new ChargeChestsOpRequest();
            CopyParametersTo(opRequest);
            return opRequest;
        }

        public override string ToString ()
        {
            return string.Format("[ChargeChestsOpRequest opCode={0}, roomId={1}, requestId={2}]",
                opCode, roomId, requestId);
        }
    }
}
