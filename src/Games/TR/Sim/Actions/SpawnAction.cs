/*
 * Creates a unit or an area entity from a template for the acting entity's player and team.
 * Duration is 0, so creation happens on the first processed tick. Units are placed at a free cell
 * found near the requested position and areas exactly at it, and unit positions are validated
 * after either. GetData includes the new entity's own data once it exists.
 */
using Framework.Common.Tasks;
using Framework.GameCore.Data;
using Games.TR.Core;
using Games.TR.Data;
using Games.TR.Data.Actions;
using Games.TR.Data.Static.Entities;
using Games.TR.Sim.Components;
using Games.TR.Sim.Entities;
using System;

namespace Games.TR.Sim.Actions
{
    public class SpawnAction : EntityAction
    {

        private EntityTemplate _entityTemplate;
        private Entity _newEntity;
        private CellPoint _pos;

        public SpawnAction(Entity entity, EntityTemplate entityTemplate, CellPoint pos)
            : base(EntityActionType.Spawn, entity, 0)
        {
            this._entityTemplate = entityTemplate;
            this._pos = pos;
        }

        protected override void Complete()
        {
            if (state != TaskState.Running)
                return;

            if (this._entityTemplate.type == EntityType.Unit)
            {
                UnitEntityTemplate unitTemplate = (UnitEntityTemplate)this._entityTemplate;
                // FindUnitPlace searches from _pos using the board's blocking test, so the unit
                // may end up off the requested cell.
                var spawnPos = PathUtils.FindUnitPlace(_pos,entity.simulation.board.IsCellBlocked);
                UnitEntity unit = new UnitEntity(unitTemplate,spawnPos,entity.playerId,entity.teamId,this.entity.simulation);
                unit.Initialize();

                this.entity.simulation.entityManager.ValidateUnitPositions();

                this._newEntity = unit;
            }
            else if (this._entityTemplate.type == EntityType.Area)
            {
                AreaEntityTemplate areaTemplate = (AreaEntityTemplate)this._entityTemplate;
                AreaEntity area = new AreaEntity(areaTemplate,_pos,entity.playerId, entity.teamId, this.entity.simulation);
                area.Initialize();

                this.entity.simulation.entityManager.ValidateUnitPositions();

                this._newEntity = area;
            }
            else
            {
                // Only Unit and Area templates can be spawned; any other type throws before the
                // action completes.
                throw new Exception();
            }

            base.Complete();
        }

        public override ActionData GetData()
        {
            SpawnActionData data = new SpawnActionData
            {
                id = id,
                type = type,
                entityId = entity.id,
                state = state,
                startTick = startTick,
                duration = this.duration,
                newEntity = this._newEntity != null ? _newEntity.GetData() : null
            };
            return data;
        }
    }
}
