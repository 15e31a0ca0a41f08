/*
 * Creates a team's wall: a body as wide as the whole board, centred on the x axis and placed on
 * the team's edge row, with health taken from the battle rules. It belongs to player 0 and reports
 * a snapshot like other entities, but without a template.
 */
using Framework.GameCore.Data;
using Games.TR.Core;
using Games.TR.Data;
using Games.TR.Data.Entities;
using Games.TR.Sim.Components;

namespace Games.TR.Sim.Entities
{
    public class WallEntity : Entity
    {
        public WallEntity(TeamId teamId, GameSimulation simulation)
            : base(EntityType.Wall, 0, teamId, simulation)
        {
            // For a board 9 wide and 20 long, x is (int)4.5 = 4, and z is 0 for TeamA or 19 for
            // the other team.
            CellPoint pos = 
                new CellPoint((int)(simulation.board.mapData.width * 0.5f), teamId == TeamId.TeamA ? 0 : simulation.board.mapData.length - 1);
            int size = simulation.board.mapData.width;

            //add components
            body = new WallBodyComponent(this, size);
            body.SetPos(pos);
            AddComponent(body);

            health = new HealthComponent(this, simulation.rules.wallHealth);
            AddComponent(health);
        }

        public BodyComponent body { get; private set; }
        public HealthComponent health { get; private set; }

        public override EntityData GetData()
        {
            var entity = new WallEntityData
            {
                id = id,
                playerId = playerId,
                teamId = teamId,
                pos = body.pos.MakeClone(),
                health = health.hitpoints,
                currentAction = currentAction != null ? currentAction.GetData() : null,
            };

            return entity;
        }

        public override void Dispose()
        {
            if (isDisposed)
            {
                return;
            }

            base.Dispose();

            body = null;
            health = null;
        }
    }
}
