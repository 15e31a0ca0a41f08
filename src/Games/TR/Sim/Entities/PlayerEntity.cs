/*
 * Represents a player as an entity with no components, position or behavior. GetData returns a
 * plain EntityData holding the id, type, player, team and current action.
 */
using Games.TR.Data;
using Games.TR.Data.Entities;

namespace Games.TR.Sim.Entities
{
	public class PlayerEntity : Entity
	{
		public PlayerEntity(int playerId, TeamId teamId, GameSimulation simulation) :
			base(EntityType.Player, playerId, teamId, simulation)
		{}

		public override EntityData GetData()
		{
			var data = new EntityData()
			{
				id = this.id,
				entityType = this.entityType,
				playerId = this.playerId,
				teamId = this.teamId,
				currentAction = this.currentAction != null ? this.currentAction.GetData() : null
			};

			return data;
		}

		public override void Dispose()
		{
			if (isDisposed)
				return;

			base.Dispose();
		}
	}
}
