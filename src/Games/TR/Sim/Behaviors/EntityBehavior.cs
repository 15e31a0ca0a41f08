/*
 * Base for per-entity behaviors: each starts Running, reports progress through Behave and the
 * state property, and releases its entity reference once on Dispose; subclasses clear their own
 * references before calling base.Dispose.
 */
using Framework.Common.Tasks;
using Games.TR.Sim.Actions;
using Games.TR.Sim.Entities;

namespace Games.TR.Sim.Behaviors
{
    public abstract class EntityBehavior
    {

        public TaskState state { get; protected set; }
        public Entity entity { get; private set; }

        public bool isDisposed { get; private set; }

        protected EntityBehavior(Entity entity)
        {
            this.state = TaskState.Running;
            this.entity = entity;
        }

        public abstract TaskState Behave();

        public virtual void Dispose()
        {
            if (isDisposed)
                return;

            entity = null;

            isDisposed = true;
        }
    }
}
