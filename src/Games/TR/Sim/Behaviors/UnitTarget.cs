/*
 * Targets another unit through a weak reference. point is read from the unit's current body
 * position on each access, so the goal moves with the unit, and the target counts as invalid once
 * the reference is empty or the unit is disposed.
 */
using Framework.Common;
using Framework.GameCore.Data;
using Games.TR.Sim.Entities;

namespace Games.TR.Sim.Behaviors
{
    public class UnitTarget : Target
    {

        private WeakRef<UnitEntity> _target;

        public UnitEntity target
        {
            get { return _target.Obj; }
        }

        public UnitTarget(UnitEntity target, int attackRange)
            : base(attackRange)
        {
            _target.Set(target);
        }


        public override CellPoint point
        {
            get { return _target.Obj.body.pos; }
        }

        public override bool IsInvalid()
        {
            return target == null || target.isDisposed;
        }

        public override bool IsReached(UnitEntity fromEntity)
        {
            // Reached when the distance between the two units is at most the attack range.
            return EntityUtils.GetDistance(fromEntity, target) <= this.targetDistance;
        }



        public override bool IsSame(Target otherTarget)
        {
            if (!(otherTarget is UnitTarget))
                return false;

            var other = (UnitTarget)otherTarget;

            return other.target == this.target;
        }
    }
}
