/*
 * Abstract goal that a moving unit heads for: point gives the cell to walk to, IsReached tests
 * whether a unit is within targetDistance, IsInvalid says whether the goal is gone (never, by
 * default), and IsSame compares goals.
 */
using Framework.GameCore.Data;
using Games.TR.Sim.Entities;

namespace Games.TR.Sim.Behaviors
{
    public abstract class Target
    {

        public int targetDistance { get; private set; }
        public bool isTargetLocked { get; set; }

        protected Target(int targetDistance)
        {
            this.targetDistance = targetDistance;
        }

        public abstract CellPoint point { get; }

        public abstract bool IsReached(UnitEntity fromEntity);

        public virtual bool IsInvalid()
        {
            return false;
        }

        public abstract bool IsSame(Target otherTarget);

    }
}
