/*
 * An entity fixed at a cell that lives for a set number of battle ticks. It acts through a
 * CustomActionComponent driven by an AreaBehavior. Lifetime and behavior advance only during the
 * Battle phase, and TryToDie disposes the entity once lifetime reaches zero.
 */
using Games.TR.Data;
using Games.TR.Data.Entities;
using Games.TR.Data.Static.Entities;
using Framework.GameCore.Data;
using Games.TR.Sim.Behaviors;
using Games.TR.Sim.Components;

namespace Games.TR.Sim.Entities
{
	public class AreaEntity : Entity
	{
		public AreaEntity(AreaEntityTemplate template, CellPoint pos, int playerId, TeamId teamId, GameSimulation simulation) :
			base(Data.EntityType.Area, playerId, teamId, simulation)
		{
			this.template = template;
			this.pos = pos;
			this.lifetime = template.lifetime;
			// Registered under the CustomAction type and also kept in actionComponent for direct
			// access.
			actionComponent = new CustomActionComponent(this, template.actionTemplate, template.actionCooldown, template.startActionCooldown);
			AddComponent(actionComponent);
			behavior = new AreaBehavior(this);
		}

		public AreaEntityTemplate template { get; private set; }
		public CellPoint pos { get; private set; }
		public int lifetime { get; private set; }
		public EntityBehavior behavior { get; private set; }
		public CustomActionComponent actionComponent { get; private set; }

		public override EntityData GetData()
		{
			var data = new AreaEntityData()
			{
				id = this.id,
				template = this.template.id,
				playerId = this.playerId,
				teamId = this.teamId,
				pos = this.pos.MakeClone(),
				lifetime = this.lifetime,
				currentAction = this.currentAction != null ? this.currentAction.GetData() : null
			};

			return data;
		}

		public override bool TryToDie()
		{
			// An already disposed area counts as dead.
			if (isDisposed)
				return true;

			// A lifetime of 3 at battle start reaches 0 after three Battle ticks, and the next
			// TryToDie call disposes the area.
			if (lifetime <= 0)
			{
				Dispose();
				return true;
			}

			return false;
		}

		public override void ProcessTick()
		{
			if (simulation.time.battlePhase == BattlePhase.Battle)
			{
				lifetime -= 1;

				behavior.Behave();
			}

			// The base call ticks components, effects and actions in every phase, though the
			// action component and effect processing check the phase themselves.
			base.ProcessTick();
		}

		public override void Dispose()
		{
			if (isDisposed)
				return;

			// The behavior is disposed before base disposal clears the components.
			if (behavior != null)
			{
				behavior.Dispose();
				behavior = null;
			}

			base.Dispose();

			actionComponent = null;
			template = null;
		}
	}
}
