/*
 * Deals a fixed amount of damage to one target entity when the timed action completes, and fails
 * instead if the target is disposed while it runs. _lastHit records whether this hit took the
 * target to zero or fewer hitpoints and is reported through GetData.
 */
using Framework.Common.Tasks;
using Games.TR.Data;
using Games.TR.Data.Actions;
using Games.TR.Sim.Components;
using Games.TR.Sim.Entities;

namespace Games.TR.Sim.Actions
{
    public class HitAction : EntityAction
    {

        private Entity _targetEntity;
        private int _hitpoints;
        private bool _lastHit;

        public HitAction(Entity entity, Entity targetEntity, int hitpoints, int duration)
            : base(EntityActionType.Hit, entity, duration)
        {
            this._targetEntity = targetEntity;
            this._hitpoints = hitpoints;
        }

        public override ActionData GetData()
        {
            HitActionData data = new HitActionData
            {
                id = id,
                type = type,
                entityId = entity.id,
                state = state,
                startTick = startTick,
                duration = this.duration,
                targetEntity = _targetEntity.id,
                hitpoints = _hitpoints,
                lastHit = _lastHit

            };
            return data;
        }

        public override void ProcessTick()
        {
            if (state == TaskState.Running)
            {
                // Checked before the base tick, so a disposed target fails the action instead of
                // letting it complete on its due tick.
                if (this._targetEntity.isDisposed)
                {
                    Fail();
                }
            }

            base.ProcessTick();
        }

        protected override void Complete()
        {
            if (state != TaskState.Running)
                return;

            if (!_targetEntity.isDisposed)
            {
                HealthComponent health = _targetEntity.GetComponent<HealthComponent>(EntityComponentType.HealthComponent);
                // A target already at zero or below takes no damage and leaves _lastHit false.
                if (health.hitpoints > 0)
                {
                    health.SetHealth(health.hitpoints - _hitpoints);
                    // Read back after SetHealth: 5 hitpoints hit for 7 sets -2 and marks the
                    // killing blow.
                    if (health.hitpoints <= 0)
                        _lastHit = true;
                }
            }

            base.Complete();
        }

        public override void Dispose()
        {
            if (isDisposed)
                return;

            base.Dispose();

            _targetEntity = null;
        }
    }
}
