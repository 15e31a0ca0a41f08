/*
 * Asks the server to grant a reward, sent as a protobuf operation request tagged with the
 * AddReward op code. MakeClone creates a new request, and CopyParametersTo first copies the base
 * fields. It then clones the reward, so the copy never shares the reward object; a null reward
 * stays null.
 */
using Framework.Photon;
using App.Data.Rewards;
using ProtoBuf;


namespace App.Data.Requests
{
    [ProtoContract]
    public class AddRewardOpRequest : ProtoOperationRequest
    {
        [ProtoMember(1)]
        public RewardData reward;

        public AddRewardOpRequest()
            : base()
        {
            this.opCode = (int)OpCode.AddReward;
        }

        public override ProtoOperationRequest MakeClone()
        {
            var opRequest = new AddRewardOpRequest();
            CopyParametersTo(opRequest);
            return opRequest;
        }

        protected override void CopyParametersTo (ProtoOperationRequest target)
        {
            base.CopyParametersTo(target);
            var request = (AddRewardOpRequest)target;
            if (reward != null)
                request.reward = reward.MakeClone();
        }

        public override string ToString()
        {
            return string.Format("[AddRewardOpRequest opCode={0}, roomId={1}, requestId={2}, reward={3}]",
                opCode, roomId, requestId, reward);
        }
    }
}
