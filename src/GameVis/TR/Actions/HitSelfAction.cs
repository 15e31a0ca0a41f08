/*
 * Damages the acting unit itself when the action completes; there is no start effect. The typed
 * data copy follows the base field through Initialize and UpdateActionData, so a hitpoints value
 * revised before completion is the one applied.
 */
using GameVis.TR.Entities;
using Games.TR.Data.Actions;
using UnityEngine;

namespace GameVis.TR.Actions {
    public class HitSelfAction : EntityAction {
        private HitSelfActionData _hitSelfActionData;

        public HitSelfAction() {
        }

        public override bool Initialize(ActionData actionData, Entity entity) {
            if(!base.Initialize(actionData, entity)) {
                return false;
            }
            _hitSelfActionData = (HitSelfActionData)_actionData;
            return true;
        }

        public override void UpdateActionData(ActionData actionData) {
            base.UpdateActionData(actionData);
            _hitSelfActionData = (HitSelfActionData)_actionData;
        }

        protected override void CompleteAction() {
            // The acting entity must be a unit; e.g. health 30 with hitpoints 50 gives -20, which
            // HealthComponent stores as 0.
            var unitEntity = (UnitEntity)_entity;
            unitEntity.health.SetHealth(unitEntity.health.health - _hitSelfActionData.hitpoints);
            base.CompleteAction();
        }

        // ====================== Disposing ======================

        public override void Dispose() {
            if(isDisposed) {
                return;
            }
            _hitSelfActionData = null;
            base.Dispose();
        }
    }    
}
