/*
 * Event that carries the new battle phase and always reports event type 3.
 */
using Framework.Common;
using Games.TR.Data;

namespace Games.TR.Sim
{
    public class BattlePhaseChangedEvent : IEvent
    {
		public const int Id = 3;
		public int eventType
		{
			get { return Id; }
		}

        public BattlePhase battlePhase;
    }
}
