using Framework.Photon.Data.Battle;
using ProtoBuf;

namespace Framework.Photon.Requests
{
    /// <summary>
    /// Asks the lobby for a battle of the client's own description, as a PvE battle; the answer is
    /// a JoinLobbyRoomOpResponse.
    /// </summary>
    [ProtoContract]
    public class CreateBattleOpRequest : ProtoOperationRequest
    {
        [ProtoMember(1)] public BattleDescriptionBase battleDescription;

        public CreateBattleOpRequest()
        {
            opCode = (int)OpCode.CreateBattle;
        }

        public override ProtoOperationRequest MakeClone()
        {
            var clone = new CreateBattleOpRequest();
            CopyParametersTo(clone);
            return clone;
        }

        protected override void CopyParametersTo(ProtoOperationRequest target)
        {
            base.CopyParametersTo(target);
            ((CreateBattleOpRequest)target).battleDescription = battleDescription != null ? battleDescription.MakeClone() : null;
        }
    }
}
