/*
 * Shows an area attack. A unit that is not a building plays its attack animation and faces the
 * target point. While the action runs, any non-area entity throws one red translucent sphere in an
 * arc toward that point. On completion, each listed target still present loses the hitpoints, and
 * a hit made by a player spawns an explosion sized to the area. Disposal also disposes the
 * projectile.
 */
using GameVis.TR.Entities;
using Games.TR.Data;
using Games.TR.Data.Actions;
using UnityEngine;

namespace GameVis.TR.Actions {
    public class SplashHitAction : EntityAction {
        private SplashHitActionData _splashHitActionData;
        private Projectile _projectile;

        /// <summary>
        /// A static field loaded once when the class is first used, and shared by every splash
        /// projectile.
        /// </summary>
        private static Material projectileMaterial = Resources.Load<Material>("Common/Materials/RedSemiTransparent");

        public SplashHitAction() {
        }

        public override bool Initialize(ActionData actionData, Entity entity) {
            if(!base.Initialize(actionData, entity)) {
                return false;
            }
            _splashHitActionData = (SplashHitActionData)_actionData;
            return true;
        }

        // ====================== Events ======================

        protected override void StartAction() {
            base.StartAction();

            // Players and areas stop here, so only units reach the cast and the animation.
            if(_entity.entityType != EntityType.Unit) {
                return;
            }

            var unitEntity = (UnitEntity)_entity;

            if(unitEntity.template.unitType == UnitType.Building) {
                return;
            }

            var animator = _entity.view.transform.Find("Prefab/Obj").GetComponent<Animator>();
            animator.SetTrigger("Attack");

            _entity.view.transform.LookAt(_entity.gameVisualization.PointToVector3(_splashHitActionData.targetPoint));
        }

        public override void UpdateActionData(ActionData actionData) {
            base.UpdateActionData(actionData);
            _splashHitActionData = (SplashHitActionData)_actionData;
        }

        protected override void Update() {
            base.Update();
            // Base Update may have completed and disposed the action in this same frame.
            if(!_isStarted || isDisposed) {
                return;
            }
            // The owning entity must outlive its action; an entity disposed first makes this
            // throw.
            if(_entity.isDisposed) {
                throw new System.Exception();
            }

            // Area entities deal their splash without any projectile.
            if(_entity.entityType == EntityType.Area) {
                return;
            }

            if(_projectile == null) {
                var from = _entity.view.transform.position + new Vector3(0, 0.5f, 0);
                var to = _entity.gameVisualization.PointToVector3(_splashHitActionData.targetPoint) + new Vector3(0, 0.5f, 0);
                float distance = Vector3.Distance(from, to);
                // Arc height grows with range but never drops below 3: a distance of 4 gives 3,
                // and 10 gives 5.
                float maxHeight = Mathf.Max(3f, distance * 0.5f);
                // Radius is areaSize minus one, with a floor of 0.5: size 1 gives 0.5, and size 4
                // gives 3.
                float radius = Mathf.Max(0.5f, (float)(_splashHitActionData.areaSize - 1));

                GameObject gameObject = GameObject.CreatePrimitive(PrimitiveType.Sphere);
                gameObject.name = "Splash projectile";
                gameObject.transform.parent = _entity.gameVisualization.entityViewContainer;
                MeshRenderer renderer = gameObject.GetComponent<MeshRenderer>();
                renderer.material = projectileMaterial;
                gameObject.transform.localScale = Vector3.one * 0.5f;
                _projectile = gameObject.AddComponent<Projectile>();

                // Duration divided by 10 as a float, the same tick-to-seconds scale HitAction
                // uses, with the arc height and radius computed above.
                _projectile.Initialize(from, to, _actionData.duration / 10f, maxHeight, 0.5f, radius);
            }
        }

        protected override void CompleteAction() {
            // Without a target list, no damage is dealt and the explosion effect is skipped as
            // well.
            if(_splashHitActionData.targets == null) {
                base.CompleteAction();
                return;
            }

            foreach(int targetEntityId in _splashHitActionData.targets) {
                // Missing targets are logged and skipped so that the rest still take the hit.
                if(_entity.gameVisualization.entities.ContainsKey(targetEntityId) == false) {
                    Debug.LogWarning("CompleteAction failed " + base.GetType().Name + " " + _entity.id + "." + id + " " + _splashHitActionData + " time=" + _entity.gameVisualization.time.tick);
                    continue;
                }
                // Units and walls take the hit through their health component.
                var health = _entity.gameVisualization.entities[targetEntityId].GetComponent<Components.HealthComponent>();
                // Each listed target that is present must carry a HealthComponent; HealthComponent
                // stores any result below zero as 0.
                health.SetHealth(health.health - _splashHitActionData.hitpoints);
            }

            // Fireball explosion effect
            if(_entity.entityType == EntityType.Player) {
                Vector3 pos = _entity.gameVisualization.PointToVector3(_splashHitActionData.targetPoint);
                // Picks the effect size from areaSize: 1 or less gives S, 2 to 3 gives M, and 4 or
                // more gives L.
                string prefabPostfix = _splashHitActionData.areaSize <= 1 ? "S" : (_splashHitActionData.areaSize <= 3 ? "M" : "L");
                GameObject gameObject = (GameObject)Object.Instantiate(ClientFramework.App.PrefabCache.Instance.GetPrefab("Game/Effects/FireExplosion" + prefabPostfix), pos, Quaternion.identity);
                var delayedDestroy = gameObject.AddComponent<DelayedDestroy>();
                // DelayedDestroy counts this down each frame and disposes the effect once it
                // reaches zero.
                delayedDestroy.time = 1f;
            }

            base.CompleteAction();
        }

        // ====================== Disposing ======================

        public override void Dispose() {
            if(isDisposed) {
                return;
            }
            if(_projectile != null) {
                _projectile.Dispose();
                _projectile = null;
            }
            _splashHitActionData = null;
            base.Dispose();
        }
    }
}
