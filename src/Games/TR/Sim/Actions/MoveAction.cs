/*
 * Moves an entity's body along a rasterized line of cells, taking one step every stepDuration
 * ticks and completing when the last cell is reached. If the next cell is blocked when its step
 * comes up, the move is cut short: duration and destination are rewritten to what was actually
 * covered, and the action completes instead of failing. Body and movement components are fetched
 * once in the constructor and released on Dispose.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Framework.Common.Tasks;
using Framework.GameCore.Data;
using Games.TR.Core;
using Games.TR.Data;
using Games.TR.Data.Actions;
using Games.TR.Sim.Components;
using Games.TR.Sim.Entities;

namespace Games.TR.Sim.Actions
{
    public class MoveAction : EntityAction
    {

        private List<CellPoint> _steps = new List<CellPoint>();
        private int _currentStep;
        private BodyComponent _entityBody;
        private MovementComponent _entityMovement;
        
        /// <summary>
        /// Destination reported by GetData; Interrupt overwrites it with the cell the body stopped
        /// on.
        /// </summary>
        public CellPoint _toPos { get; private set; }



        public MoveAction(Entity entity, CellPoint toPos, bool urgent = false)
            : base(EntityActionType.Move, entity, 0)
        {
            this._toPos = toPos;
            _entityBody = entity.GetComponent<BodyComponent>(EntityComponentType.BodyComponent);
            _entityMovement = entity.GetComponent<MovementComponent>(EntityComponentType.Movement);

            // An urgent move has only the start and end cells and duration 0, so it moves to the
            // end cell and completes on the first tick.
            if (urgent == false)
            {
                _steps = PathUtils.RasterizeLine(this._entityBody.pos, this._toPos, this.entity.simulation.board.IsCellBlocked);
                // _steps includes the start cell, so 4 cells make 3 steps, and with stepDuration 5
                // the duration is 15.
                var steps = _steps.Count - 1;
                duration = steps * this._entityMovement.stepDuration;
            }
            else
            {
                _steps = new List<CellPoint> {this._entityBody.pos.MakeClone(), this._toPos.MakeClone()};
                this.duration = 0;
            }
        }

        public override ActionData GetData()
        {
            MoveActionData data = new MoveActionData
            {
                id = id,
                type = type,
                entityId = entity.id,
                state = state,
                startTick = startTick,
                duration = this.duration,
                toPos = _toPos.MakeClone()
            };
            return data;
        }

        public override void ProcessTick()
        {
            if (state != TaskState.Running)
                return;

            // Step index from elapsed ticks: with startTick 100 and stepDuration 5 it is step 1 at
            // tick 105 and step 2 at 110, and the due tick 114 forces step 3.
            var currentStep = (this.entity.simulation.time.tick - startTick) / this._entityMovement.stepDuration;
            // The last step is taken on the tick the move completes, one tick before the step
            // index would reach it.
            if (startTick + duration - 1 <= this.entity.simulation.time.tick)
                currentStep = this._steps.Count - 1;
            // The index only moves forward and stays within the list; if indices are skipped, the
            // body jumps straight to the later cell, and only that cell is checked.
            if (this._currentStep < currentStep && currentStep < this._steps.Count)
            {
                this._currentStep = currentStep;
                var cells = this.entity.simulation.board.IsCellBlocked(this._steps[this._currentStep]);
                if (cells)
                {
                    // Interrupt completes the action, so base.ProcessTick then finds it no longer
                    // Running.
                    Interrupt();
                }
                else
                {
                    this._entityBody.SetPos(this._steps[this._currentStep]);
                }
            }

            base.ProcessTick();
        }

        protected override void Complete()
        {
            if (state != TaskState.Running)
                return;

            base.Complete();
        }


        public override void Interrupt()
        {
            if(state != TaskState.Running)
                return;
            // Elapsed ticks become the duration, so GetData describes the shortened move.
            this.duration = this.entity.simulation.time.tick - this.startTick;
            _toPos = this._entityBody.pos.MakeClone();
            Complete();
        }

        public override void Dispose()
        {
            if (isDisposed)
                return;

            base.Dispose();



            this._entityMovement = null;
            this._entityBody = null;
            this._steps.Clear();
        }
    }

}
