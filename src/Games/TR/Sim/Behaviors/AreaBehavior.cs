/*
 * Drives an area entity: while it has lifetime left and no action is running, it triggers the
 * area's action at its own position whenever the action cooldown has run out.
 */
using Framework.Common.Tasks;
using Games.TR.Sim.Components;
using Games.TR.Sim.Entities;

namespace Games.TR.Sim.Behaviors
{
    public class AreaBehavior : EntityBehavior
    {

        public AreaEntity area { get; private set; }

        public AreaBehavior(AreaEntity entity)
            : base(entity)
        {
            this.area = entity;
        }

        public override TaskState Behave()
        {
            // An expired lifetime is the only case that stores Failed in state.
            if (this.area.lifetime <= 0)
            {
                this.state = TaskState.Failed;
                return this.state;
            }
                

            this.state = TaskState.Running;

            if (this.entity.currentAction != null)
                return TaskState.Failed;

            if (area.actionComponent.cooldown > 0)
                return TaskState.Running;

            this.area.actionComponent.DoAction(area.pos);
            return TaskState.Running;
        }

        public override void Dispose()
        {
            if (isDisposed)
                return;

            this.area = null;

            base.Dispose();
        }
    }
}
