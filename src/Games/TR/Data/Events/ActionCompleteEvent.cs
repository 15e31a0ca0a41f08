/*
 * Event reporting, with its tick, that an action completed. Like the other action events, it
 * stamps its type on construction and clones the base fields, the tick and the action data.
 */
using System;
using ProtoBuf;
using Games.TR.Data.Actions;
using Framework.GameCore.Data;
using Framework.Photon;

namespace Games.TR.Data.Events
{
    [ProtoContract]
    public class ActionCompleteEvent : GameEventBase
    {
        [ProtoMember(1)] public int tick;

        [ProtoMember(2)] public ActionData actionData;

        public ActionCompleteEvent()
        {
            eventType = (byte)GameEventType.ActionComplete;
        }

        public override ProtoEvent MakeClone()
        {
            var clone = new ActionCompleteEvent();
            CopyParametersTo(clone);
            return clone;
        }

        protected override void CopyParametersTo(ProtoEvent targetEvent)
        {
            base.CopyParametersTo(targetEvent);
            var target = (ActionCompleteEvent)targetEvent;
            target.tick = tick;
            // A fresh ActionData is given to the copy, so the two events never share one action
            // object.
            target.actionData = actionData.MakeClone();
        }

        public override string ToString()
        {
            // actionData is formatted through its own ToString.
            return String.Format("[ActionCompleteEvent tick={0} action={1}]", tick, actionData);
        }
    }
}
