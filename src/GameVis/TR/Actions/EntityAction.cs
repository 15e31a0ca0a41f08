/*
 * Base for an action tied to an entity and timed by the visualization's tick counter. Initialize
 * stores the action data and the entity. Each Update then compares the current tick with startTick
 * to fire StartAction once, and with startTick + duration to fire CompleteAction, which disposes
 * the action. Subclasses override these hooks and UpdateActionData to react to revised data.
 */
using ClientFramework;
using GameVis.TR.Entities;
using Games.TR.Data.Actions;
using UnityEngine;

namespace GameVis.TR.Actions {
    public class EntityAction : PumpBehaviour {
        public int id;
        protected Entity _entity;
        protected ActionData _actionData;
        protected bool _isStarted;
        protected bool _isComplete;

        public EntityAction() {
        }

        public virtual bool Initialize(ActionData actionData, Entity entity) {
            // Base initialization runs first; if it fails, no id, data or entity is stored.
            if(!Initialize()) {
                return false;
            }
            this.id = actionData.id;
            _actionData = actionData;
            _entity = entity;
            return true;
        }

        protected override void Update() {
            // Disposal nulls _entity and _actionData, so Update must stop here before reading
            // them.
            if(!isInitialized || isDisposed) {
                return;
            }
            // Both checks can pass in one frame: with startTick 10, duration 5 and a tick that
            // jumps to 16, StartAction and CompleteAction run back to back.
            if(!_isStarted && _entity.gameVisualization.time.tick >= _actionData.startTick) {
                StartAction();
            }
            if(!_isComplete && _entity.gameVisualization.time.tick >= _actionData.startTick + _actionData.duration) {
                CompleteAction();
            }
        }

        protected virtual void StartAction() {
            _isStarted = true;
        }

        protected virtual void CompleteAction() {
            _isComplete = true;
            Dispose();
        }

        public virtual void CancelAction() {
            _isComplete = true;
            Dispose();
        }

        public virtual void UpdateActionData(ActionData actionData) {
            _actionData = actionData;
        }

        public override void Dispose() {
            if(isDisposed) {
                return;
            }
            _entity = null;
            _actionData = null;
            base.Dispose();
        }
    }  
}
