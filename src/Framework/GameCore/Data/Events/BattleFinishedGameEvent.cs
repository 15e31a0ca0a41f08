/*
 * Game event carrying a battle's result; cloning deep-copies that result through its own
 * MakeClone.
 */
using Framework.Photon;
using ProtoBuf;

namespace Framework.GameCore.Data.Events
{
    [ProtoContract]
    public class BattleFinishedGameEvent : GameEventBase
    {
        /// <summary>
        /// The constructor writes this value into eventType, so every instance carries it.
        /// </summary>
        public const int Id = 2;

        [ProtoMember(1)] public BattleResultBase battleResult;

        public BattleFinishedGameEvent()
        {
            eventType = Id;
        }

        public override ProtoEvent MakeClone()
        {
            var clone = new BattleFinishedGameEvent();
            CopyParametersTo(clone);
            return clone;
        }

        protected override void CopyParametersTo(ProtoEvent target)
        {
            // Base fields are copied first, and a null result stays null instead of being cloned.
            base.CopyParametersTo(target);
            ((BattleFinishedGameEvent)target).battleResult = battleResult != null ? battleResult.MakeClone() : null;
        }
    }
}
