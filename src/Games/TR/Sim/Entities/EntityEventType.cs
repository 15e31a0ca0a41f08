/*
 * Entity lifecycle events; 101 and 102 keep clear of GameEventType values.
 */
namespace Games.TR.Sim.Entities
{
	public enum EntityEventType
	{
		Created = 101,
		Disposed = 102
	}
}
