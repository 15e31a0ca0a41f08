/*
 * Event reporting, with its tick, that an action was added. The constructor stamps the event type,
 * and cloning copies the base fields, the tick and a clone of the action data.
 */
using System;
using ProtoBuf;
using Games.TR.Data.Actions;
using Framework.GameCore.Data;
using Framework.Photon;

namespace Games.TR.Data.Events
{
    [ProtoContract]
    public class ActionAddedEvent : GameEventBase
    {
        [ProtoMember(1)] public int tick;
        [ProtoMember(2)] public ActionData actionData;

        public ActionAddedEvent()
        {
            eventType = (byte)GameEventType.ActionAdded;
        }

        public override ProtoEvent MakeClone()
        {
            var clone = new ActionAddedEvent();
            CopyParametersTo(clone);
            return clone;
        }

        protected override void CopyParametersTo(ProtoEvent targetEvent)
        {
            base.CopyParametersTo(targetEvent);
            var target = (ActionAddedEvent)targetEvent;
            target.tick = tick;
            // Cloning the action keeps the copied event from sharing a mutable ActionData with the
            // original.
            target.actionData = actionData.MakeClone();
        }

        public override string ToString()
        {
            // actionData is formatted through its own ToString.
            return String.Format("[ActionAddedEvent tick={0} action={1}]", tick, actionData);
        }
    }
}
