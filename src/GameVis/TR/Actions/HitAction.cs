/*
 * Shows a single-target attack. StartAction triggers the attack animation and faces the target.
 * Update launches one sphere projectile toward the target for ranged units. CompleteAction
 * subtracts the hit's hitpoints from a target unit or wall, and then the base class disposes the
 * action, and with it the projectile. If the target entity is gone at start or when the projectile
 * is due, the action completes at once without damage.
 */
using GameVis.TR.Entities;
using Games.TR.Data;
using Games.TR.Data.Actions;
using UnityEngine;

namespace GameVis.TR.Actions {
    public class HitAction : EntityAction {
        private HitActionData _hitActionData;
        private Projectile _projectile;

        public HitAction() {
        }

        public override bool Initialize(ActionData actionData, Entity entity) {
            if(!base.Initialize(actionData, entity)) {
                return false;
            }
            _hitActionData = (HitActionData)_actionData;
            return true;
        }

        // ====================== Events ======================

        protected override void StartAction() {
            base.StartAction();

            // There is no entity type check first, so the acting entity must be a unit or this
            // cast throws.
            var unitEntity = (UnitEntity)_entity;

            // Buildings skip the animation, the facing and the early target check, but Update may
            // still launch a projectile for them.
            if(unitEntity.template.unitType == UnitType.Building) {
                return;
            }

            var animator = _entity.view.transform.Find("Prefab/Obj").GetComponent<Animator>();
            animator.SetTrigger("Attack");

            // A missing target ends the action right away; CompleteAction also finds it missing
            // and applies no damage.
            if(_entity.gameVisualization.entities.ContainsKey(_hitActionData.targetEntity) == false) {
                CompleteAction();
                return;
            }
            var targetEntity = _entity.gameVisualization.entities[_hitActionData.targetEntity];

            // For a wall, the unit looks at a point with its own x, height 0 and the wall's z, so
            // it faces straight along z toward the wall's row.
            if(targetEntity is WallEntity) {
                _entity.view.transform.LookAt(new Vector3(_entity.view.transform.position.x, 0, targetEntity.view.transform.position.z));
            } else {
                _entity.view.transform.LookAt(targetEntity.view.transform);
            }
        }

        public override void UpdateActionData(ActionData actionData) {
            base.UpdateActionData(actionData);
            _hitActionData = (HitActionData)_actionData;
        }

        protected override void Update() {
            // Base Update may start the action, or complete and dispose it, in this same frame, so
            // both flags are checked again.
            base.Update();
            if(!_isStarted || isDisposed) {
                return;
            }
            // The owning entity must outlive its action; an entity disposed first makes this
            // throw.
            if(_entity.isDisposed) {
                throw new System.Exception();
            }

            var unitEntity = (UnitEntity)_entity;

            // Only ranged hits get a projectile, and only one, because _projectile stays set until
            // disposal.
            if(_projectile == null && unitEntity.template.hit.hitType == HitType.Range) {
                // As in StartAction, a target already gone completes the action at once.
                if(_entity.gameVisualization.entities.ContainsKey(_hitActionData.targetEntity) == false) {
                    CompleteAction();
                    return;
                }
                var targetEntity = _entity.gameVisualization.entities[_hitActionData.targetEntity];
                // Both ends are raised 0.5 units above the view positions; a wall target uses the
                // same z-aligned point as StartAction.
                var from = _entity.view.transform.position + new Vector3(0, 0.5f, 0);
                var to = ((targetEntity is WallEntity ? new Vector3(_entity.view.transform.position.x, 0, targetEntity.view.transform.position.z) : targetEntity.view.transform.position) + new Vector3(0, 0.5f, 0));

                GameObject gameObject = GameObject.CreatePrimitive(PrimitiveType.Sphere);
                gameObject.name = "Hit projectile";
                gameObject.transform.parent = _entity.gameVisualization.entityViewContainer;
                gameObject.transform.localScale = Vector3.one * 0.5f;
                _projectile = gameObject.AddComponent<Projectile>();

                // The 10f keeps the division in floating point, so a duration of 8 gives 0.8
                // rather than 0; MoveAction uses the same divide by 10 to turn ticks into seconds.
                _projectile.Initialize(from, to, _actionData.duration / 10f, 1f, 0.5f, 0.5f);
            }
        }

        protected override void CompleteAction() {
            // Damage is applied only at completion, so a target that vanished in the meantime
            // takes none.
            if(_entity.gameVisualization.entities.ContainsKey(_hitActionData.targetEntity) == false) {
                base.CompleteAction();
                return;
            }
            var targetEntity = _entity.gameVisualization.entities[_hitActionData.targetEntity];

            // Only units and walls lose health here; any other kind of target is left as it is.
            if(targetEntity is UnitEntity) {
                var unitEntity = (UnitEntity)targetEntity;
                unitEntity.health.SetHealth(unitEntity.health.health - _hitActionData.hitpoints);
            } else if(targetEntity is WallEntity) {
                var wallEntity = (WallEntity)targetEntity;
                wallEntity.health.SetHealth(wallEntity.health.health - _hitActionData.hitpoints);
            }

            base.CompleteAction();
        }

        // ====================== Disposing ======================

        public override void Dispose() {
            if(isDisposed) {
                return;
            }
            // The projectile sits on its own GameObject under the entity view container, so it is
            // disposed explicitly here.
            if(_projectile != null) {
                _projectile.Dispose();
                _projectile = null;
            }
            _hitActionData = null;
            base.Dispose();
        }
    }
}
