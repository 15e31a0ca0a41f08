/*
 * Tracks an entity's hitpoints; SetHealth stores the new value clamped at zero, and UnitBehavior
 * treats zero or less as dead.
 */
using Games.TR.Sim.Entities;

namespace Games.TR.Sim.Components
{
	public class HealthComponent : EntityComponent
	{
		public HealthComponent(Entity entity, int hitpoints)
			: base (entity, EntityComponentType.HealthComponent)
		{
			this.hitpoints = hitpoints;
		}

		public int hitpoints { get; private set; }

		public void SetHealth(int newHealth)
		{
			if (hitpoints == newHealth)
				return;

			hitpoints = newHealth;
			if (hitpoints < 0)
				hitpoints = 0;
		}
	}
}
