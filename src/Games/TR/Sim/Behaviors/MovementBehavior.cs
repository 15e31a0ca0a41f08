/*
 * Walks a unit toward a Target one cell at a time. GoTo picks the first walkable cell on the line
 * from the target point back to the unit, the pathfinder plans a path to it, and each Behave call
 * issues one step while no other action runs. The path is replanned when it runs out or when the
 * target has moved closer to an upcoming node than to the path's end. State becomes Complete on
 * arrival and Failed when no walkable point or path exists.
 */
using System;
using System.Linq;
using Framework.Common.Tasks;
using Framework.GameCore.Data;
using Games.TR.Core;
using Games.TR.Core.Pathfinders;
using Games.TR.Sim.Actions;
using Games.TR.Sim.Components;
using Games.TR.Sim.Entities;

namespace Games.TR.Sim.Behaviors
{
    public class MovementBehavior : EntityBehavior
    {

        public UnitEntity unit { get; private set; }

        private CellPath _path;
        private int _currentPathNode;
        private CellPathfinder _pathfinder;
        

        public Target target { get; private set; }
        public CellPoint normalizedTargetPoint { get; private set; }

        public MovementBehavior(UnitEntity unit,Target target)
            : base(unit)
        {
            this.unit = unit;
            this.target = target;
            // The path search ignores the target unit's own body, so a unit target does not block
            // the path to itself.
            this._pathfinder = new CellPathfinder(IsCellBlockedExceptTarget);
            state = TaskState.Complete;
            GoTo(target.point);
        }


        public void GoTo(CellPoint point)
        {
            if(point == null)
                throw new Exception();


            // If the target cell is blocked, this backs off along the line toward the unit; null
            // means no walkable cell was found.
            normalizedTargetPoint = PathUtils.FindFirstWalkableOnLine(point, this.unit.body.pos, IsCellBlocked);

            state = TaskState.Running;
            if (normalizedTargetPoint == null)
            {
                state = TaskState.Failed;
                return;
            }

            if (normalizedTargetPoint == this.unit.body.pos)
            {
                state = TaskState.Complete;
                return;
            }
        }


        private bool IsCellBlockedExceptTarget(int x, int z)
        {
            if (this.target is UnitTarget)
            {
                var board = entity.simulation.board;
                return board.IsCellBlocked(x, z, ((UnitTarget)target).target.body);
            }

            return IsCellBlocked(x, z);
        }

        private bool IsCellBlocked(int x, int z)
        {
            return entity.simulation.board.IsCellBlocked(x, z);
        }


        public override TaskState Behave()
        {

            if (state != TaskState.Running)
                return state;

            if (entity.currentAction != null)
            {
                // Any action other than a move makes the behavior wait; a running move may be
                // interrupted below for a replan.
                if (!((entity.currentAction as MoveAction) is MoveAction))
                    return state;
            }
                

            if (normalizedTargetPoint == null)
                return state;


            if (normalizedTargetPoint == this.unit.body.pos)
            {
                state = TaskState.Complete;
                return state;
            }

            if (this._path != null)
            {
                // Next node on the path; null is treated as the path being used up.
                var prevPoint = this._path.GetNode(this._currentPathNode + 1);
                // With no action running and no next node, the path is finished; otherwise, while
                // the next node is not the final one, a next node closer to the target's current
                // point than the path's end means the target moved, and the path is replanned.
                if (this.entity.currentAction == null && prevPoint == null)
                {
                    this._path = null;
                }
                else if (this._currentPathNode + 1 < this._path.points.Count-1 && PathUtils.GetDistance(prevPoint, this.target.point) < PathUtils.GetDistance(this._path.GetLastNode(), this.target.point))
                    this._path = null;
            }

            if (this._path == null)
            {
                GoTo(this.target.point);

                if (normalizedTargetPoint == null)
                    return state;

                if (normalizedTargetPoint == this.unit.body.pos)
                {
                    state = TaskState.Complete;
                    return state;
                }
                this._path = this._pathfinder.FindPath(this.unit.body.pos, this.normalizedTargetPoint);
                this._currentPathNode = 0;
                

                if (this._path == null)
                {
                    this.state = TaskState.Failed;
                    return state;
                }

                // TrimPath uses the plain blocking test, not the target exception used by the
                // search.
                PathUtils.TrimPath(this._path, this.IsCellBlocked);


                if (this._path.points.Count < 2)
                {
                    state = TaskState.Failed;
                    return state;
                }

                // The trimmed path's end becomes the point that arrival is measured against.
                normalizedTargetPoint = this._path.points.Last().MakeClone();

                if (this.entity.currentAction != null && this.entity.currentAction.state == TaskState.Running)
                {
                    // The running move stops where it is, and a later Behave call starts on the
                    // new path once no action is current.
                    entity.currentAction.Interrupt();
                    return state;
                }
            }

            if(this.entity.currentAction != null)
                return state;

            var step = this._path.GetNode(this._currentPathNode);
            this._currentPathNode++;


            step = this._path.GetNode(this._currentPathNode);
            // A blocked next node throws instead of failing the behavior.
            if (IsCellBlocked(step.x, step.z))
                throw new Exception();

            this.unit.movement.DoMove(step);
            

            return state;
        }

        public void Interrupt()
        {
            var moveAction = this.entity.currentAction as MoveAction;
            if (moveAction != null)
            {
                moveAction.Interrupt();
            }
           
            // Set to Complete even when no move was running, so Behave stops issuing steps.
            state = TaskState.Complete;
        }



        public override void Dispose()
        {
            if (isDisposed)
                return;

            // A running behavior first stops the current move action.
            if (state == TaskState.Running)
                Interrupt();

            if (this._pathfinder != null)
            {
                this._pathfinder.Dispose();
                this._pathfinder = null;
            }

            unit = null;
            target = null;

            base.Dispose();
        }


    }
}
