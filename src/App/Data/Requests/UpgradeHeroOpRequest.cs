/*
 * Protobuf request for the UpgradeHero operation, naming the hero by id. The constructor sets the
 * op code. MakeClone creates a new request, and CopyParametersTo fills it with the base fields and
 * then the hero id, which is shared as an immutable string. ToString formats every field for
 * logging.
 */
using Framework.Photon;
using ProtoBuf;

namespace App.Data.Requests
{
    [ProtoContract]
    public class UpgradeHeroOpRequest: ProtoOperationRequest
    {
        [ProtoMember(1)]
        public string heroId;

        public UpgradeHeroOpRequest(): base()
        {
            this.opCode = (int)OpCode.UpgradeHero;
        }

        public override ProtoOperationRequest MakeClone()
        {
            var opRequest = new UpgradeHeroOpRequest();
            CopyParametersTo(opRequest);
            return opRequest;
        }

        protected override void CopyParametersTo(ProtoOperationRequest target)
        {
            base.CopyParametersTo(target);
            var request = (UpgradeHeroOpRequest)target;
            request.heroId = heroId;
        }

        public override string ToString ()
        {
            return string.Format("[UpgradeHeroOpRequest opCode={0}, roomId={1}, requestId={2}, heroId={3}]",
                opCode, roomId, requestId, heroId);
        }
    }
}
