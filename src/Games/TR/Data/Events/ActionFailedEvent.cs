/*
 * Event reporting, with its tick, that an action failed. The constructor sets the event type, and
 * cloning copies the base fields, the tick and a clone of the action.
 */
using System;
using ProtoBuf;
using Games.TR.Data.Actions;
using Framework.GameCore.Data;
using Framework.Photon;

namespace Games.TR.Data.Events
{
    [ProtoContract]
    public class ActionFailedEvent : GameEventBase
    {
        [ProtoMember(1)] public int tick;

        [ProtoMember(2)] public ActionData actionData;

        public ActionFailedEvent()
        {
            eventType = (byte)GameEventType.ActionFailed;
        }

        public override ProtoEvent MakeClone()
        {
            var clone = new ActionFailedEvent();
            CopyParametersTo(clone);
            return clone;
        }

        protected override void CopyParametersTo(ProtoEvent targetEvent)
        {
            base.CopyParametersTo(targetEvent);
            var target = (ActionFailedEvent)targetEvent;
            target.tick = tick;
            // Cloning rather than assigning keeps the copied event's action separate from the
            // source.
            target.actionData = actionData.MakeClone();
        }

        public override string ToString()
        {
            // actionData is formatted through its own ToString.
            return String.Format("[ActionFailedEvent tick={0} action={1}]", tick, actionData);
        }
    }
}
