/*
 * Event reporting that a player moved a planned card into a slot at a given tick. It carries the
 * same card and slot ids as MovePlannedUnitCommand plus the player and the tick, and cloning
 * copies all four ints after the base fields.
 */
using System;
using ProtoBuf;
using Games.TR.Data.Entities;
using Framework.GameCore.Data;
using Framework.Photon;
using Framework.Photon.Data;


namespace Games.TR.Data.Events
{
    [ProtoContract]
    public class PlannedUnitMovedEvent : GameEventBase
    {
        [ProtoMember(1)]
        public int playerId;

        /// <summary>
        /// No field in this class uses tag 2. Tag numbers, not declaration order, identify fields,
        /// so changing a number breaks reading data written with the old one.
        /// </summary>
        [ProtoMember(3)]
        public int plannedCardId;

        [ProtoMember(4)]
        public int slotId;

        [ProtoMember(5)]
        public int tick;

        public PlannedUnitMovedEvent()
        {
            eventType = (byte)GameEventType.PlannedUnitMoved;
        }

        public override ProtoEvent MakeClone()
        {
            var clone = new PlannedUnitMovedEvent();
            CopyParametersTo(clone);
            return (clone);
        }

        protected override void CopyParametersTo(ProtoEvent target)
        {
            base.CopyParametersTo(target);
            var result = (PlannedUnitMovedEvent)target;
            result.playerId = playerId;
            result.plannedCardId = plannedCardId;
            result.slotId = slotId;
            result.tick = tick;
        }

        public override string ToString()
        {
            return (String.Format("[PlannedUnitMovedEvent playerId={0} plannedCardId={1} slotId={2} tick={3}]",
                                  playerId,
                                  plannedCardId,
                                  slotId,
                                  tick));
        }
    }
}
