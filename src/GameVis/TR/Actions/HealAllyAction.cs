/*
 * Shows a heal. On start, a unit that is not a building plays its attack animation and turns
 * toward the target point. On completion, every listed target still present in the visualization
 * gains the action's hitpoints. A typed copy of the action data stays in step with the base field
 * through Initialize and UpdateActionData.
 */
using GameVis.TR.Entities;
using Games.TR.Data;
using Games.TR.Data.Actions;
using UnityEngine;

namespace GameVis.TR.Actions {
    public class HealAllyAction : EntityAction {
        private HealAllyActionData _healAllyActionData;

        public HealAllyAction() {
        }

        public override bool Initialize(ActionData actionData, Entity entity) {
            if(!base.Initialize(actionData, entity)) {
                return false;
            }
            // The cast assumes the data given to this action is heal data; any other type throws
            // here.
            _healAllyActionData = (HealAllyActionData)_actionData;
            return true;
        }

        // ========== Events ==========

        protected override void StartAction() {
            base.StartAction();

            // Play attack animation
            if(_entity.entityType == EntityType.Player) {
                return;
            }

            if(_entity.entityType != EntityType.Unit) {
                return;
            }

            // Players and other entity types have already returned above, so this cast only sees
            // units.
            var unitEntity = (UnitEntity)_entity;

            if(unitEntity.template.unitType == UnitType.Building) {
                return;
            }

            // Expects the view to hold a Prefab/Obj child that has an Animator; Find returns null
            // when the child is absent, and the call then throws.
            var animator = _entity.view.transform.Find("Prefab/Obj").GetComponent<Animator>();
            animator.SetTrigger("Attack");

            _entity.view.transform.LookAt(_entity.gameVisualization.PointToVector3(_healAllyActionData.targetPoint));
        }

        public override void UpdateActionData(ActionData actionData) {
            base.UpdateActionData(actionData);
            _healAllyActionData = (HealAllyActionData)_actionData;
        }

        protected override void CompleteAction() {
            // With no target list, nothing is healed, but the action still completes and disposes.
            if(_healAllyActionData.targets == null) {
                base.CompleteAction();
                return;
            }
            foreach(int targetEntityId in _healAllyActionData.targets) {
                // Targets no longer in the visualization are logged and skipped, so the remaining
                // targets are still healed.
                if(_entity.gameVisualization.entities.ContainsKey(targetEntityId) == false) {
                    Debug.LogWarning("CompleteAction failed " + base.GetType().Name + " " + _entity.id + "." + id + " " + _healAllyActionData + " time=" + _entity.gameVisualization.time.tick);
                    continue;
                }
                var unitEntity = (UnitEntity)_entity.gameVisualization.entities[targetEntityId];
                // Health is raised with no upper limit, since SetHealth only clamps below zero;
                // e.g. 40 + 15 sets 55.
                unitEntity.health.SetHealth(unitEntity.health.health + _healAllyActionData.hitpoints);
            }

            base.CompleteAction();
        }

        // ========== Disposing ==========

        public override void Dispose() {
            if(isDisposed) {
                return;
            }
            _healAllyActionData = null;
            base.Dispose();
        }
    }
}
