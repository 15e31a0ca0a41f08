/*
 * Protobuf request for the RecoveryHero operation, naming one hero by its id string. The
 * constructor fixes the op code. MakeClone builds a new request, and CopyParametersTo copies the
 * base fields before the hero id. Strings are immutable, so the id can be shared between the two
 * requests. ToString formats all fields for logging.
 */
using Framework.Photon;
using ProtoBuf;

namespace App.Data.Requests
{
    [ProtoContract]
    public class RecoveryHeroOpRequest: ProtoOperationRequest
    {
        [ProtoMember(1)]
        public string heroId;

        public RecoveryHeroOpRequest(): base()
        {
            this.opCode = (int)OpCode.RecoveryHero;
        }

        public override ProtoOperationRequest MakeClone()
        {
            var opRequest = new RecoveryHeroOpRequest();
            CopyParametersTo(opRequest);
            return opRequest;
        }

        protected override void CopyParametersTo(ProtoOperationRequest target)
        {
            base.CopyParametersTo(target);
            var request = (RecoveryHeroOpRequest)target;
            request.heroId = heroId;
        }

        public override string ToString ()
        {
            return string.Format("[RecoveryHeroOpRequest opCode={0}, roomId={1}, requestId={2}, heroId={3}]",
                opCode, roomId, requestId, heroId);
        }
    }
}
