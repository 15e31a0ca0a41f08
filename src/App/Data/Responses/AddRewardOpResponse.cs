/*
 * Server reply to an AddReward operation, tagged with the matching op code and carrying the
 * granted reward under protobuf tag 1. MakeClone builds a new response, and CopyParametersTo
 * copies the base fields. It then clones the reward, so the copy owns a separate reward object; a
 * null reward stays null.
 */
using Framework.Photon;
using App.Data.Rewards;
using ProtoBuf;


namespace App.Data.Responses
{
    [ProtoContract]
    public class AddRewardOpResponse: ProtoOperationResponse
    {
        [ProtoMember(1)]
        public RewardData reward;

        public AddRewardOpResponse(): base()
        {
            this.opCode = (int)OpCode.AddReward;
        }

        public override ProtoOperationResponse MakeClone()
        {
            var opResponse = new AddRewardOpResponse();
            CopyParametersTo(opResponse);
            return opResponse;
        }

        protected override void CopyParametersTo (ProtoOperationResponse target)
        {
            base.CopyParametersTo(target);
            var response = (AddRewardOpResponse)target;
            if (reward != null)
                response.reward = reward.MakeClone();
        }

        public override string ToString()
        {
            return string.Format("[AddRewardOpResponse opCode={0}, roomId={1}, requestId={2}, returnCode={3}, reward={4}]",
                opCode, roomId, requestId, returnCode, reward);
        }
    }
}
