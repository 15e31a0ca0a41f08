/*
 * Applies one burst of damage when the timed action completes. Targets are collected from both
 * units and walls at that moment, each takes the same damage, and a parallel list records which
 * hits were killing blows. GetData copies the target ids and flags, and throws once the action is
 * disposed.
 */
using System.Collections.Generic;
using System.Linq;
using Framework.Common.Tasks;
using Framework.GameCore.Data;
using Games.TR.Data;
using Games.TR.Data.Actions;
using Games.TR.Sim.Components;
using Games.TR.Sim.Entities;

namespace Games.TR.Sim.Actions
{
    /// <summary>
    /// Damages enemy units and walls with health left inside a square area around a target point.
    /// _lastHits matches the targets order, one entry per target.
    /// </summary>
    public class SplashHitAction : EntityAction
    {

        private List<Entity> _targetEntities = new List<Entity>();
        private CellPoint _targetPoint;
        private int _areaSize;
        private int _hitpoints;
        private List<bool> _lastHits = new List<bool>();

        public SplashHitAction(Entity entity,CellPoint targetPoint ,int areaSize, int hitpoints, int duration)
            : base(EntityActionType.SplashHit, entity, duration)
        {
            this._targetPoint = targetPoint;
            this._hitpoints = hitpoints;
            this._areaSize = areaSize;
        }

        public override ActionData GetData()
        {
            if (isDisposed)
                throw new System.Exception();

            SplashHitActionData data = new SplashHitActionData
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
                lastHits = new List<bool>(this._lastHits),
                hitpoints = _hitpoints

            };
            return data;
        }

        protected override void Complete()
        {
            if (state != TaskState.Running)
                return;

            // Integer radius as in the heal: areaSize 3 gives 1, and an even size such as 4 rounds
            // down to 1.
            var radius =(_areaSize - 1) / 2;
            var entityManager = this.entity.simulation.entityManager;
            // Units come first and then walls, which fixes the order of targets and _lastHits;
            // entities at zero hitpoints are skipped, so a dead target is not hit again.
            _targetEntities =  entityManager.units.Values.Cast<Entity>().Concat(entityManager.walls.Values).Where(e => !e.isDisposed && e.teamId != this.entity.teamId && (e.GetComponent<HealthComponent>(EntityComponentType.HealthComponent).hitpoints > 0) && !(EntityUtils.GetDistance(e, this._targetPoint) > radius))
                .ToList();

            foreach (var target in this._targetEntities)
            {
                var health = target.GetComponent<HealthComponent>(EntityComponentType.HealthComponent);
                health.SetHealth(health.hitpoints - _hitpoints);
                // Read after SetHealth: 3 hitpoints hit for 5 records true, and 10 hit for 5
                // records false.
                this._lastHits.Add(health.hitpoints <= 0);
            }

            base.Complete();
        }

        public override void Dispose()
        {
            if (isDisposed)
                return;

            base.Dispose();

            // _lastHits is left as it is, since GetData refuses disposed actions anyway.
            this._targetEntities.Clear();
        }
    }
}
