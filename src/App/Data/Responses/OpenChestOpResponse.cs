/*
 * Server reply to an OpenChest operation, holding the returned reward and a gold-chest flag under
 * protobuf tags 1 and 2. MakeClone creates a new response. CopyParametersTo copies the base
 * fields, clones the reward so the two responses never share it, and copies the flag.
 */
using Framework.Photon;
using App.Data.Rewards;
using ProtoBuf;


namespace App.Data.Responses
{
    [ProtoContract]
    public class OpenChestOpResponse: ProtoOperationResponse
    {
        [ProtoMember(1)]
        public RewardData reward;
        /// <summary>
        /// CopyParametersTo copies this flag alongside the reward, so a clone keeps the same chest
        /// kind.
        /// </summary>
        [ProtoMember(2)]
        public bool isGoldChest;


        public OpenChestOpResponse(): base()
        {
            this.opCode = (int)OpCode.OpenChest;
        }

        public override ProtoOperationResponse MakeClone()
        {
            var opResponse = new OpenChestOpResponse();
            CopyParametersTo(opResponse);
            return opResponse;
        }

        protected override void CopyParametersTo (ProtoOperationResponse target)
        {
            base.CopyParametersTo(target);
            var response = (OpenChestOpResponse)target;
            if (reward != null)
                response.reward = reward.MakeClone();
            response.isGoldChest = isGoldChest;
        }

        public override string ToString()
        {
            return string.Format("[OpenChestOpResponse opCode={0}, roomId={1}, requestId={2}, returnCode={3}, reward={4}]",
                opCode, roomId, requestId, returnCode, reward);
        }
    }
}
