/*
 * Shows a timed area on the board. Initialize reads the template, view data and starting lifetime
 * from the entity data, and records the current tick before the base initialization runs.
 * CreateView builds an AreaView at the area's cell. Remaining lifetime falls by one for each tick
 * since that start, and TryToDie disposes the entity once it reaches zero.
 */
using GameVis.TR.Entities.Views;
using Games.TR.Data.Entities;
using Games.TR.Data.Static;
using Games.TR.Data.Static.Entities;
using UnityEngine;

namespace GameVis.TR.Entities {
    public class AreaEntity : Entity {
        public AreaEntity() {
        }

        public AreaEntityTemplate template { get; private set; }
        public EntityViewData viewData { get; private set; }

        public int _startLifetime { get; private set; }
        public int _startTick { get; private set; }

        public int lifetime {
            get {
                // E.g. a lifetime of 50 set at tick 100 leaves 20 at tick 130 and 0 at tick 150.
                return _startLifetime - (gameVisualization.time.tick - _startTick);
            }
        }

        // ====================== Creating ======================

        protected override void Awake() {
            // Sets the entity type that actions check; SplashHitAction, for one, launches no
            // projectile for areas.
            entityType = Games.TR.Data.EntityType.Area;
        }

        public override bool Initialize(EntityData entityData) {
            var realData = (AreaEntityData)entityData;

            this.template = (AreaEntityTemplate)gameVisualization.staticGameData.entityTemplates[realData.template];
            viewData = gameVisualization.staticGameViewData.entities[this.template.viewDataId];
            _startLifetime = realData.lifetime;
            // Lifetime is counted from the tick at which this entity is initialized.
            _startTick = gameVisualization.time.tick;

            if(!base.Initialize(entityData)) { // do it here to avoid getting values from not existing data
                return false;
            }

            return true;
        }

        protected override void CreateView(EntityData entityData) {
            var realData = (AreaEntityData)entityData;

            GameObject gameObject = new GameObject(base.gameObject.name + " View");
            // Passing false keeps the view's local transform values under the container instead of
            // preserving its world position.
            gameObject.transform.SetParent(gameVisualization.entityViewContainer, false);

            var areaView = gameObject.AddComponent<AreaView>();
            areaView.Initialize(viewData, realData.playerId);
            areaView.SetPos(gameVisualization.PointToVector3(realData.pos));

            view = areaView;
        }

        public override bool TryToDie() {
            if(isDisposed) {
                // An area already disposed counts as dead.
                return true;
            }
            if(template == null) {
                // Before Initialize has set the template, the lifetime values are unset, so the
                // area reports that it is still alive.
                return false;
            }

            if(lifetime <= 0) {
                Dispose();
                return true;
            }
            return false;
        }

        // ====================== Disposing ======================

        public override void Dispose() {
            if(isDisposed) {
                return;
            }
            this.template = null;
            base.Dispose();
        }
    }
}
