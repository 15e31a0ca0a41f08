/*
 * Holds an entity's step duration and starts a move by queuing a MoveAction toward the given cell
 * on the entity.
 */
using Games.TR.Sim.Actions;
using Games.TR.Sim.Entities;
using Framework.GameCore.Data;

namespace Games.TR.Sim.Components
{
	public class MovementComponent : EntityComponent
	{
		public MovementComponent(Entity entity, int stepDuration)
			: base (entity, EntityComponentType.Movement)
		{
			this.stepDuration = stepDuration;
		}

		public int stepDuration { get; private set; }

		public void DoMove(CellPoint pos)
		{
			var action = new MoveAction(entity, pos, false);
			entity.AddAction(action);
		}
	}
}
