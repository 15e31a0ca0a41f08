/*
 * Base for timed actions an entity performs in the simulation: the constructor stamps the current
 * tick and takes a per-entity id, ProcessTick completes the action once its duration has elapsed,
 * and Interrupt ends it early as Complete or Failed depending on whether it was already due. State
 * moves only from Running to Complete or Failed, and subclasses apply their effect in Complete.
 * Dispose drops the entity reference.
 */
using Framework.Common.Tasks;
using Games.TR.Data;
using Games.TR.Data.Actions;
using Games.TR.Sim.Entities;

namespace Games.TR.Sim.Actions
{
    public abstract class EntityAction
    {

        public int id { get; private set; }
        public EntityActionType type { get; private set; }
        public Entity entity { get; private set; }
        public int startTick { get; private set; }
        public int duration { get; protected set; }
        public TaskState state { get; protected set; }
        public bool isDisposed { get; private set; }

        protected EntityAction(EntityActionType actionType, Entity entity, int duration)
        {
            this.type = actionType;
            this.id = entity.GetNextActionId();
            this.state = TaskState.Running;
            this.entity = entity;
            this.duration = duration;
            this.startTick = entity.simulation.time.tick;
        }

        public abstract ActionData GetData();

        public virtual void ProcessTick()
        {
            if (state != TaskState.Running)
                return;

            // The action is due on the last tick of its duration: startTick 10 with duration 3
            // completes at tick 12, and duration 0 or 1 completes on the first tick processed.
            if (startTick + duration - 1 <= entity.simulation.time.tick)
                Complete();
        }

        protected virtual void Complete()
        {
            if (state != TaskState.Running)
                return;

            state = TaskState.Complete;
        }

        protected virtual void Fail()
        {
            if (state != TaskState.Running)
                return;

            state = TaskState.Failed;
        }

        public virtual void Interrupt()
        {
            if (state != TaskState.Running)
                return;

            if (startTick + duration - 1 <= entity.simulation.time.tick)
                Complete();
            else
                Fail();
        }

        public virtual void Dispose()
        {
            if (isDisposed)
                return;

            isDisposed = true;
            entity = null;
        }
    }
}
