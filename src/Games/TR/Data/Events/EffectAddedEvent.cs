/*
 * Event carrying, with its tick, an effect that was added. The constructor sets the event type,
 * and cloning copies the tick and a clone of the effect after the base fields.
 */
using System;
using ProtoBuf;
using Games.TR.Data.Effects;
using Framework.GameCore.Data;
using Framework.Photon;

namespace Games.TR.Data.Events
{
    [ProtoContract]
    public class EffectAddedEvent : GameEventBase
    {
        [ProtoMember(1)]
        public int tick;

        [ProtoMember(2)]
        public EffectData effectData;

        public EffectAddedEvent()
        {
            eventType = (byte)GameEventType.EffectAdded;
        }

        public override ProtoEvent MakeClone()
        {
            var clone = new EffectAddedEvent();
            CopyParametersTo(clone);
            return (clone);
        }

        protected override void CopyParametersTo(ProtoEvent targetEvent)
        {
            base.CopyParametersTo(targetEvent);
            var target = (EffectAddedEvent)targetEvent;
            target.tick = tick;
            // EffectData.MakeClone is virtual, so an effect subtype that overrides it stays that
            // subtype in the copied event.
            target.effectData = effectData.MakeClone();
        }

        public override string ToString()
        {
            return String.Format("[EffectAddedEvent tick={0} effect={1}]", tick, effectData);
        }
    }
}
