/*
 * Base for the parts attached to an entity. Each part carries a byte type from
 * EntityComponentType, which the entity uses as its dictionary key, so an entity holds at most one
 * component per type.
 */
using System;
using Games.TR.Sim.Entities;

namespace Games.TR.Sim.Components
{
	public static class EntityComponentType
	{
		public const byte Movement = 1; // MovementComponent
		public const byte BodyComponent = 2; // BodyComponent
		public const byte HealthComponent = 3; // HealthComponent
		public const byte AttackComponent = 4; // AttackComponent
		public const byte CustomAction = 5; // CustomActionComponent
	}

	public abstract class EntityComponent : IDisposable
	{
		protected EntityComponent(Entity entity, byte type)
		{
			this.entity = entity;
			this.type = type;
		}

		public byte type { get; private set; }
		public Entity entity { get; private set; }
		public bool isDisposed { get; private set; }

		public virtual void ProcessTick()
		{
		}

		public virtual void Dispose()
		{
			// Repeated calls do nothing; the entity reference is dropped on the first call.
			if (isDisposed)
				return;

			isDisposed = true;
			entity = null;
		}
	}
}
