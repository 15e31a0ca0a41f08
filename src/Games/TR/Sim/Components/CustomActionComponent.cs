/*
 * Fires a template action on a cooldown. The first use waits startCooldown ticks, later uses wait
 * maxCooldown, and DoAction hands the action and target cell to the simulation.
 */
using Games.TR.Sim.Entities;
using Framework.GameCore.Data;
using Games.TR.Data;
using Games.TR.Data.Static.Actions;
using System;

namespace Games.TR.Sim.Components
{
	public class CustomActionComponent : EntityComponent
	{
		public CustomActionComponent(Entity entity, ActionTemplate actionTemplate, int cooldown, int startCooldown)
			: base (entity, EntityComponentType.CustomAction)
		{
			this.actionTemplate = actionTemplate;
			this.cooldown = startCooldown;
			maxCooldown = cooldown;
		}

		public ActionTemplate actionTemplate { get; private set; }
		public int maxCooldown { get; private set; }
		public int cooldown { get; private set; }

		public void DoAction(CellPoint point)
		{
			// Throws if called before the cooldown has reached zero.
			if (cooldown > 0)
				throw new Exception();

			cooldown = maxCooldown;
			entity.simulation.ApplyAction(entity, actionTemplate, point);
		}

		public override void ProcessTick()
		{
			// The cooldown runs only during the Battle phase, so ticks outside it do not count.
			if (entity.simulation.time.battlePhase != BattlePhase.Battle)
				return;

			if (cooldown > 0)
				cooldown -= 1;
		}

		public override void Dispose()
		{
			if (isDisposed)
				return;

			base.Dispose();

			actionTemplate = null;
		}
	}
}
