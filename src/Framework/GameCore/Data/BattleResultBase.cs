/*
 * Protobuf base for a battle result; each subtype supplies its own MakeClone copy.
 */
using ProtoBuf;

namespace Framework.GameCore.Data
{
    [ProtoContract]
    public abstract class BattleResultBase
    {
        public abstract BattleResultBase MakeClone();
    }
}
