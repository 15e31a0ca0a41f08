/*
 * Shows a unit moving to a target cell. On start, the unit's movement component is asked to reach
 * the target within the action's duration. Data revised after the start re-targets the move with
 * the time left. Completion snaps the body to the target cell so that board occupancy matches the
 * finished move.
 */
using GameVis.TR.Components;
using GameVis.TR.Entities;
using Games.TR.Data.Actions;
using System.Collections.Generic;
using UnityEngine;

namespace GameVis.TR.Actions {
    public class MoveAction : EntityAction {
        private BodyComponent _body;
        private Vector3 _to;

        private float _startTime;
        private float _duration;

        private List<GameObject> _points = new List<GameObject>();

        public MoveAction() {
        }

        protected override void StartAction() {
            base.StartAction();

            _body = _entity.GetComponent<BodyComponent>();

            // Real time in seconds at the start; UpdateActionData uses it to work out how much
            // time is left.
            _startTime = Time.time;

            var moveActionData = (MoveActionData)_actionData;

            _to = _entity.gameVisualization.PointToVector3(moveActionData.toPos);

            // Converts ticks to seconds at 0.1 per tick; e.g. 20 ticks gives 2 seconds.
            _duration = moveActionData.duration * 0.1f;

            var unitEntity = (UnitEntity)_entity;
            unitEntity.movement.SetPosition(_to, _duration);
        }

        public override void UpdateActionData(ActionData actionData) {
            base.UpdateActionData(actionData);
            // Before the start, only the stored data changes; StartAction reads the new target
            // itself.
            if(!_isStarted) {
                return;
            }

            var moveActionData = (MoveActionData)_actionData;

            _to = _entity.gameVisualization.PointToVector3(moveActionData.toPos);

            _duration = moveActionData.duration * 0.1f;

            var unitEntity = (UnitEntity)_entity;
            // Time left is the new duration minus the time already spent; e.g. 3 s minus 1.2 s
            // elapsed leaves 1.8 s. A negative result makes MovementComponent fall back to its
            // unpaced speed.
            unitEntity.movement.SetPosition(_to, _duration - (Time.time - _startTime));
        }

        protected override void CompleteAction() {
            var moveActionData = (MoveActionData)_actionData;
            // _body was fetched in StartAction; SetPos moves the body's board registration to the
            // target cell.
            _body.SetPos(moveActionData.toPos);
            
            base.CompleteAction();
        }

        // ====================== Disposing ======================

        public override void Dispose() {
            if(isDisposed) {
                return;
            }
            foreach(var point in _points) {
                GameObject.Destroy(point);
            }
            _points.Clear();
            _body = null;
            base.Dispose();
        }
    }
}
