/*
 * Event reporting that a player on a team used a spell card at a cell at a given tick, with the
 * card given as a string id. Cloning copies the scalar fields and a clone of the point after the
 * base fields.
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
    public class SpellCardUsedEvent : GameEventBase
    {
        [ProtoMember(1)] public int playerId;

        [ProtoMember(2)] public TeamId teamId;

        [ProtoMember(3)] public string cardId;

        [ProtoMember(4)] public CellPoint point;

        [ProtoMember(5)] public int tick;

        public SpellCardUsedEvent()
        {
            eventType = (byte)GameEventType.SpellCardUsed;
        }

        public override ProtoEvent MakeClone()
        {
            var clone = new SpellCardUsedEvent();
            CopyParametersTo(clone);
            return (clone);
        }

        protected override void CopyParametersTo(ProtoEvent target)
        {
            base.CopyParametersTo(target);
            var result = (SpellCardUsedEvent)target;
            result.playerId = playerId;
            result.teamId = teamId;
            result.cardId = cardId;
            // The point is cloned, so the copy does not share a mutable cell with the source
            // event.
            result.point = point.MakeClone();
            result.tick = tick;
        }

        public override string ToString()
        {
            // All five fields appear in the text in declaration order, and point is formatted
            // through CellPoint's own ToString.
            return (String.Format("[SpellCardUsedEvent playerId={0} teamId={1} cardId={2} point={3} tick={4}]",
                                  playerId,
                                  teamId,
                                  cardId,
                                  point,
                                  tick));
        }
    }
}
