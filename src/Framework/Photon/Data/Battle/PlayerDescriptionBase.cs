using ProtoBuf;

namespace Framework.Photon.Data.Battle
{
    /// <summary>
    /// Who takes part in a battle and whether a person or the AI plays.
    /// </summary>
    [ProtoContract]
    public abstract class PlayerDescriptionBase
    {
        [ProtoMember(1)] public string userId;

        [ProtoMember(2)] public string userName;

        [ProtoMember(3)] public PlayerType type;

        public abstract PlayerDescriptionBase MakeClone();
    }
}
