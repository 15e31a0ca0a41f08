using ProtoBuf;

namespace Framework.Photon.Data.Battle
{
    /// <summary>
    /// A battle as the lobby knows it: its id on the battle server and what it is made of.
    /// </summary>
    [ProtoContract]
    public class BattleLobbyData
    {
        [ProtoMember(1)] public string battleId;

        [ProtoMember(2)] public string gameType;

        [ProtoMember(3)] public BattleDescriptionBase battleDescription;

        public BattleLobbyData MakeClone()
        {
            return new BattleLobbyData
            {
                battleId = battleId,
                gameType = gameType,
                battleDescription = battleDescription != null ? battleDescription.MakeClone() : null
            };
        }

        public override string ToString()
        {
            return "[BattleLobbyData battleId=" + battleId + " gameType=" + gameType + "]";
        }
    }
}
