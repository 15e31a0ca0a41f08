/*
 * Targets a wall entity for a given unit, with both held by weak references. The goal cell
 * combines the unit's current x with the wall's z, and validity and sameness depend only on the
 * wall.
 */
using Framework.Common;
using Framework.GameCore.Data;
using Games.TR.Sim.Entities;

namespace Games.TR.Sim.Behaviors
{
    public class WallTarget : Target
    {

        private WeakRef<UnitEntity> _fromUnit;

        public UnitEntity fromUnit
        {
            get { return _fromUnit.Obj; }
        }

        private WeakRef<WallEntity> _target;

        public WallEntity target
        {
            get { return _target.Obj; }
        }

        public WallTarget(WallEntity target,int attackRange,UnitEntity fromUnit)
            : base(attackRange)
        {
            _target.Set(target);
			_fromUnit.Set(fromUnit);
        }


        public override CellPoint point
        {
            // A unit at (3,10) and a wall at (7,2) give (3,2): only z changes, so the unit heads
            // straight along z toward the wall's row.
            get { return new CellPoint(_fromUnit.Obj.body.pos.x,this.target.body.pos.z); }
        }

        public override bool IsInvalid()
        {
            return target == null || target.isDisposed;
        }

        public override bool IsReached(UnitEntity fromEntity)
        {
            return EntityUtils.GetDistance(fromEntity, target) <= this.targetDistance;
        }



        public override bool IsSame(Target otherTarget)
        {
            if (!(otherTarget is WallTarget))
                return false;

            var other = (WallTarget)otherTarget;

            return other.target == this.target;
        }
    }
}
