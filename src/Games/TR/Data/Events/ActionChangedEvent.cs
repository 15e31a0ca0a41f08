/*
 * Event reporting, with its tick, that an existing action changed. It sets its event type in the
 * constructor, and its clone carries the base fields, the tick and a separate copy of the action.
 */
using System;
using ProtoBuf;
using Games.TR.Data.Actions;
using Framework.GameCore.Data;
using Framework.Photon;

namespace Games.TR.Data.Events
{
    [ProtoContract]
    public class ActionChangedEvent : GameEventBase
    {
        [ProtoMember(1)] public int tick;

        [ProtoMember(2)] public ActionData actionData;

        public ActionChangedEvent()
        {
            eventType = (byte)GameEventType.ActionChanged;
        }

        public override ProtoEvent MakeClone()
        {
            var clone = new ActionChangedEvent();

            CopyParametersTo(clone);

            return clone;
        }

        protected override void CopyParametersTo(ProtoEvent targetEvent)
        {
            base.CopyParametersTo(targetEvent);
            var target = (ActionChangedEvent)targetEvent;
            target.tick = tick;
            // The action is cloned, so editing the copy's action leaves this event's action as it
            // was.
            target.actionData = actionData.MakeClone();
        }

        public override string ToString()
        {
            // actionData is formatted through its own ToString.
            return String.Format("[ActionChangedEvent tick={0} action={1}]", tick, actionData);
        }
    }
}
