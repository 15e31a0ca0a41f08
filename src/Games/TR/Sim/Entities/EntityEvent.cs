/*
 * Event carrying a numeric event type and an entity, which is held in a WeakRef and read back
 * through its Obj property.
 */
using Framework.Common;

namespace Games.TR.Sim.Entities
{
	public class EntityEvent : IEvent
	{
		private WeakRef<Entity> _entityRef;

		public EntityEvent(int eventType, Entity entity)
		{
			this.eventType = eventType;
			this._entityRef = new WeakRef<Entity>();
			this._entityRef.Set(entity);
		}

		public int eventType { get; protected set; }

		public Entity entity
		{
			get { return this._entityRef.Obj; }
		}
	}
}
