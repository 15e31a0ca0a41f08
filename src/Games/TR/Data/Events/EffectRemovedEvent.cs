/*
 * Event saying an effect was removed at a tick. Unlike the added event it carries only the effect
 * id and the entity id, so cloning is a plain copy of three ints after the base fields.
 */
using System;
using ProtoBuf;
using Games.TR.Data.Effects;
using Framework.GameCore.Data;
using Framework.Photon;


namespace Games.TR.Data.Events
{
    [ProtoContract]
    public class EffectRemovedEvent : GameEventBase
    {
        [ProtoMember(1)]
        public int tick;

        [ProtoMember(2)]
        public int effectId;

        [ProtoMember(3)]
        public int entityId;

        public EffectRemovedEvent()
        {
            eventType = (byte)GameEventType.EffectRemoved;
        }

        public override ProtoEvent MakeClone()
        {
            var clone = new EffectRemovedEvent();
            CopyParametersTo(clone);
            return (clone);
        }

        protected override void CopyParametersTo(ProtoEvent targetEvent)
        {
            base.CopyParametersTo(targetEvent);
            var target = (EffectRemovedEvent)targetEvent;
            target.tick = tick;
            target.effectId = effectId;
            target.entityId = entityId;
        }

        public override string ToString()
        {
            // With tick 12, effectId 3 and entityId 7 this prints "[EffectRemovedEvent tick=12
            // effectId=3 entityId=7]".
            return String.Format("[EffectRemovedEvent tick={0} effectId={1} entityId={2}]", tick, effectId, entityId);
        }
    }
}
