/*
 * Protobuf base for a battle's rules; subtypes clone themselves, and CopyParametersTo copies
 * nothing at this level.
 */
using ProtoBuf;

namespace Framework.GameCore.Data
{
    [ProtoContract]
    public abstract class BattleRulesBase
    {
        public abstract BattleRulesBase MakeClone();

        protected virtual void CopyParametersTo(BattleRulesBase target)
        {
        }
    }
}
