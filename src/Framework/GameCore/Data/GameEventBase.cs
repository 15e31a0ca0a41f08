using Framework.Photon;
using ProtoBuf;

namespace Framework.GameCore.Data
{
    /// <summary>
    /// An event of a battle; roomId names the battle.
    /// </summary>
    [ProtoContract]
    public abstract class GameEventBase : ProtoEvent
    {
        [ProtoMember(1)] public long timestamp;

        protected override void CopyParametersTo(ProtoEvent target)
        {
            base.CopyParametersTo(target);
            ((GameEventBase)target).timestamp = timestamp;
        }
    }
}
