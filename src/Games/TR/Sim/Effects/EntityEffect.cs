/*
 * A timed effect on an entity that periodically applies a template action at the entity's body
 * position. ProcessTick counts down to each application. The effect stops after applyLimit
 * applications or when its lifetime runs out, and the owning entity removes it once its state
 * leaves Running.
 */
using Games.TR.Data;
using Games.TR.Data.Effects;
using Games.TR.Data.Static;
using Framework.Common;
using Framework.Common.Tasks;
using Games.TR.Sim.Components;
using Games.TR.Sim.Entities;

namespace Games.TR.Sim.Effects
{
	public class EntityEffect
	{
		public EntityEffect(EffectTemplate effectTemplate, Entity entity)
		{
			template = effectTemplate;
			// The id comes from the entity's action counter, which it shares with actions.
			id = entity.GetNextActionId();
			this.entity = entity;
			this.state = TaskState.Running;
			this.lifetime = template.lifetime;
			this.actionCooldown = template.startActionCooldown;
		}

		public int id { get; private set; }
		public EffectTemplate template { get; private set; }
		public Entity entity { get; private set; }
		public int actionCooldown { get; private set; }
		public int applyCounter { get; private set; }
		public int lifetime { get; private set; }

		public TaskState state { get; protected set; }
		public bool isDisposed { get; private set; }

		public EffectData GetData()
		{
			var data = new EffectData()
			{
				id = this.id,
				entityId = this.entity.id
			};

			return data;
		}

		public void ProcessTick()
		{
			if (state != TaskState.Running)
				return;

			if (actionCooldown > 0)
				actionCooldown -= 1;

			// With startActionCooldown 2 and actionCooldown 3, the action fires on ticks 2, 5 and
			// 8; a start value of 0 fires on the first tick.
			if (actionCooldown == 0)
			{
				applyCounter += 1;
				actionCooldown = template.actionCooldown;

				BodyComponent bodyComponent = entity.GetComponent<BodyComponent>(EntityComponentType.BodyComponent);
				// An entity without a body passes a null target position.
				entity.simulation.ApplyAction(entity, template.actionTemplate, bodyComponent != null ? bodyComponent.pos : null);

				if ((template.applyLimit > 0) && (applyCounter >= template.applyLimit))
					state = TaskState.Complete;
			}

			// A template lifetime of 0 means the effect never expires by time.
			if (template.lifetime > 0)
			{
				lifetime -= 1;
				if (lifetime == 0)
					state = TaskState.Complete;
			}
		}

		public virtual void Dispose()
		{
			if (isDisposed)
				return;

			isDisposed = true;
			template = null;
			entity = null;
		}
	}
}
