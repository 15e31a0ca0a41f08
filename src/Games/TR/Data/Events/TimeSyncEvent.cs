/*
 * Event carrying a tick together with a game state; the constructor sets its type, and cloning
 * copies both after the base fields.
 */
using System;
using ProtoBuf;
using Framework.GameCore;
using Framework.GameCore.Data;
using Framework.Photon;

namespace Games.TR.Data.Events
{
	[ProtoContract]
	public class TimeSyncEvent : GameEventBase
	{
		[ProtoMember(1)] public int tick;

		[ProtoMember(2)] public GameState state;

		public TimeSyncEvent()
		{
			eventType = (byte)GameEventType.TimeSync;
		}

		public override ProtoEvent MakeClone()
		{
			var clone = new TimeSyncEvent();
			CopyParametersTo(clone);
			return (clone);
		}

		protected override void CopyParametersTo(ProtoEvent target)
		{
			base.CopyParametersTo(target);
			var result = (TimeSyncEvent)target;
			result.tick = tick;
			// state is copied by assignment, unlike the cloned payloads in the other events.
			result.state = state;
		}

		public override string ToString()
		{
			return String.Format("[TimeSyncEvent tick={0} state={1}]", tick, state);
		}
	}
}
