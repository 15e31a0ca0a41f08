using Framework.Photon;
using ProtoBuf;

namespace Framework.GameCore.Data
{
    /// <summary>
    /// A player's command to a battle; roomId names the battle and type picks the handler.
    /// </summary>
    [ProtoContract]
    public abstract class GameCommandBase : ProtoOperationRequest
    {
        [ProtoMember(1)] public int playerId;

        protected GameCommandBase()
        {
            opCode = (int)OpCode.GameCommand;
        }

        public abstract byte type { get; }

        protected override void CopyParametersTo(ProtoOperationRequest target)
        {
            base.CopyParametersTo(target);
            ((GameCommandBase)target).playerId = playerId;
        }
    }
}
