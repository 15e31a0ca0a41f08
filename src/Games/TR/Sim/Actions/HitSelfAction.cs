/*
 * Damages the acting entity itself by a fixed amount when the timed action completes, and records
 * in _lastHit whether that hit brought its hitpoints to zero or below. GetData reports the amount
 * and the flag.
 */
using Framework.Common.Tasks;
using Games.TR.Data;
using Games.TR.Data.Actions;
using Games.TR.Sim.Components;
using Games.TR.Sim.Entities;

namespace Games.TR.Sim.Actions
{
    public class HitSelfAction : EntityAction
    {

        private int _hitpoints;
        private bool _lastHit;

        public HitSelfAction(Entity entity, int hitpoints, int duration)
            : base(EntityActionType.HitSelf, entity, duration)
        {
            this._hitpoints = hitpoints;
        }

        public override ActionData GetData()
        {
            HitSelfActionData data = new HitSelfActionData
            {
                id = id,
                type = type,
                entityId = entity.id,
                state = state,
                startTick = startTick,
                duration = this.duration,
                hitpoints = _hitpoints,
                lastHit = _lastHit

            };
            return data;
        }

        protected override void Complete()
        {
            if (state != TaskState.Running)
                return;

           
            HealthComponent health = entity.GetComponent<HealthComponent>(EntityComponentType.HealthComponent);
            // An entity already at zero or below is left unchanged, and _lastHit stays false.
            if (health.hitpoints > 0)
            {
                health.SetHealth(health.hitpoints - _hitpoints);
                if (health.hitpoints <= 0)
                    _lastHit = true;
            }
            
            base.Complete();
        }
    }
}
