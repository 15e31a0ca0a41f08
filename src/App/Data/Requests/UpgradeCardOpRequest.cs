/*
 * Protobuf request for the UpgradeCard operation, identifying the card by id. The constructor
 * fixes the op code. MakeClone builds a new request, whose CopyParametersTo copies the base fields
 * and then the card id. ToString lists the op code, room, request id and card id for logs.
 */
using Framework.Photon;
using ProtoBuf;

namespace App.Data.Requests
{
    [ProtoContract]
    public class UpgradeCardOpRequest: ProtoOperationRequest
    {
        [ProtoMember(1)]
        public string cardId;

        public UpgradeCardOpRequest(): base()
        {
            this.opCode = (int)OpCode.UpgradeCard;
        }

        public override ProtoOperationRequest MakeClone()
        {
            var opRequest = new UpgradeCardOpRequest();
            CopyParametersTo(opRequest);
            return opRequest;
        }

        protected override void CopyParametersTo(ProtoOperationRequest target)
        {
            base.CopyParametersTo(target);
            var request = (UpgradeCardOpRequest)target;
            request.cardId = cardId;
        }

        public override string ToString ()
        {
            return string.Format("[UpgradeCardOpRequest opCode={0}, roomId={1}, requestId={2}, cardId={3}]",
                opCode, roomId, requestId, cardId);
        }
    }
}
