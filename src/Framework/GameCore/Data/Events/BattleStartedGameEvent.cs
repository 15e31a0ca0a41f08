/*
 * Game event carrying the snapshot a battle starts with; cloning deep-copies that snapshot through
 * GameDataBase.MakeClone.
 */
using Framework.Photon;
using ProtoBuf;

namespace Framework.GameCore.Data.Events
{
    [ProtoContract]
    public class BattleStartedGameEvent : GameEventBase
    {
        /// <summary>
        /// The constructor writes this value into eventType, so each instance carries it.
        /// </summary>
        public const int Id = 1;

        [ProtoMember(1)] public GameDataBase gameData;

        public BattleStartedGameEvent()
        {
            eventType = Id;
        }

        public override ProtoEvent MakeClone()
        {
            var clone = new BattleStartedGameEvent();
            CopyParametersTo(clone);
            return clone;
        }

        protected override void CopyParametersTo(ProtoEvent target)
        {
            // Base fields are copied first, and a null snapshot stays null.
            base.CopyParametersTo(target);
            ((BattleStartedGameEvent)target).gameData = gameData != null ? gameData.MakeClone() : null;
        }
    }
}
