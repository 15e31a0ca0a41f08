/*
 * Heals every non-disposed unit on the acting entity's team within a radius of a target point, and
 * applies the heal once, when the action completes after its duration. The healed units are kept
 * so GetData can report their ids along with the point, area size and amount.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Framework.Common.Tasks;
using Framework.GameCore.Data;
using Games.TR.Data;
using Games.TR.Data.Actions;
using Games.TR.Sim.Entities;

namespace Games.TR.Sim.Actions
{
    public class HealAllyAction : EntityAction
    {

        private CellPoint _targetPoint;
        private List<UnitEntity> _targetEntities = new List<UnitEntity>();
        private List<int> _ids;
        private int _areaSize;
        private int _hitpoints;
        
        public HealAllyAction(Entity entity, CellPoint targetPoint, int areaSize, int hitpoints, int duration)
            : base(EntityActionType.HealAlly, entity, duration)
        {
            this._targetPoint = targetPoint;
            this._hitpoints = hitpoints;
            this._areaSize = areaSize;
        }

        public override ActionData GetData()
        {
            if (isDisposed)
                throw new Exception();

            HealAllyActionData data = new HealAllyActionData
            {
                id = id,
                type = type,
                entityId = entity.id,
                state = state,
                startTick = startTick,
                duration = this.duration,
                targetPoint = _targetPoint,
                areaSize = _areaSize,
                targets = this._targetEntities.Select(e => e.id).ToList(),
                hitpoints = _hitpoints
                
            };
            return data;
        }

        protected override void Complete()
        {
            if (state != TaskState.Running)
                return;
            
            // _ids is only set here, so a second pass through Complete throws instead of healing
            // twice.
            if (_ids != null)
                throw new Exception();

            // Integer radius from the area size: 5 gives 2, 4 gives 1, and 1 gives 0, so only
            // entities at distance 0 qualify.
            var radius =(_areaSize - 1) / 2;
            // Only units are considered and health is not checked; the acting entity itself
            // qualifies if it is a unit in range.
            _targetEntities =  this.entity.simulation.entityManager.units.Values.Where(e => !e.isDisposed && e.teamId == this.entity.teamId && !(EntityUtils.GetDistance(e, this._targetPoint) > radius))
                .ToList();

            _ids = this._targetEntities.Select(e => e.id).ToList();

            foreach (var target in this._targetEntities)
            {
                target.health.SetHealth(target.health.hitpoints + _hitpoints);
            }
            

            base.Complete();
        }

        public override void Dispose()
        {
            if (isDisposed)
                return;

            base.Dispose();

            this._targetEntities.Clear();
        }
    }
}
