/*
 * Visual entity for a unit or building. It resolves the static template and view data from the
 * unit's template id, then builds a pooled view and adds body and health components, plus movement
 * for units that can move. It also attaches a health HUD. The view and HUD are hidden by the
 * fog-of-war rule for other teams, and this is re-checked on battle phase changes. TryToDie spawns
 * a size-based death effect and disposes the entity once health reaches zero.
 */
using ClientFramework.UI;
using Games.TR.Data;
using Games.TR.Data.Entities;
using Games.TR.Data.Static.Entities;
using GameVis.TR.Components;
using GameVis.TR.Entities.Views;
using GameVis.TR.UI;
using UnityEngine;
using UnitViewData = Games.TR.Data.Static.UnitViewData;

namespace GameVis.TR.Entities
{
    public class UnitEntity : Entity
    {
        /// <summary>
        /// Passed to the health component and disposed together with the entity.
        /// </summary>
        private EntityHud _entityHud;

        public UnitEntityTemplate template
        {
            get; private set;
        }

        public UnitViewData viewData
        {
            get; private set;
        }

        public BodyComponent body
        {
            get; private set;
        }

        public HealthComponent health
        {
            get; private set;
        }

        public MovementComponent movement
        {
            get; private set;
        }

        protected override void Awake()
        {
            entityType = EntityType.Unit;
        }

        public override bool Initialize(EntityData entityData)
        {
            // Throws InvalidCastException if the data is not UnitEntityData; the template lookup
            // uses "as", so a template of another type yields null.
            var unitEntityData = (UnitEntityData) entityData;

            // Template and view data are resolved before base.Initialize, because the base calls
            // CreateView, which reads both.
            template = gameVisualization.staticGameData.entityTemplates[unitEntityData.template] as UnitEntityTemplate;
            viewData = gameVisualization.staticGameViewData.entities[template.viewDataId] as UnitViewData;

            if (!base.Initialize(entityData)) return false;

            body = gameObject.AddComponent<BodyComponent>();
            health = gameObject.AddComponent<HealthComponent>();

            // Only templates with a positive step duration get a movement component; all others
            // leave movement null.
            if (template.moveStepDuration > 0)
            {
                movement = gameObject.AddComponent<MovementComponent>();
            }

            // True when the unit's team differs from the local player's team.
            var isEnemy = !(gameVisualization.appPlayerController.player.teamId == entityData.teamId);

            _entityHud = UIElement.Create<EntityHud>("Game/UI/UnitHud", AppUI.instance.GetLayer(-5));
            _entityHud.target = view.transform;
            _entityHud.SetHealth(unitEntityData.health);
            _entityHud.SetMaxHealth(template.hitpoints);
            _entityHud.SetLevel(template.level);
            _entityHud.SetSizeAndHeight(viewData.healthBarSize, viewData.healthBarHeight);
            _entityHud.SetIsEnemy(isEnemy);
            // Receives true for the local player's units and false for enemies.
            _entityHud.HideFullHealth(!isEnemy);
            _entityHud.UpdatePosition();

            body.Init(unitEntityData.pos, this, template.size, template.unitType == UnitType.Building);
            health.Init(unitEntityData.health, _entityHud);
            
            if (template.moveStepDuration > 0)
            {
                // Speed is 10 divided by the step duration, so a duration of 5 gives 2. Flying
                // units pass true as the last argument.
                movement.Init(view.gameObject, 10f / (float) template.moveStepDuration,
                    template.unitType == UnitType.Flying);
            }
            
            // Hidden only when fog of war is on and the unit belongs to a team other than the
            // local player's; the HUD follows the view.
            var isHidden = gameVisualization.battlePhaseRules.fogOfWar &&
                           !(this.teamId == gameVisualization.appPlayerController.player.teamId);

            view.gameObject.SetActive(!isHidden);
            _entityHud.gameObject.SetActive(!isHidden);

            gameVisualization.time.onBattlePhaseChanged += OnBattleStateChanged;

            return true;
        }

        private void OnBattleStateChanged()
        {
            // In overtime, the visibility set earlier stays unchanged.
            if (gameVisualization.time.battlePhase == BattlePhase.OverTime) return;

            var isHidden = gameVisualization.battlePhaseRules.fogOfWar &&
                           !(this.teamId == gameVisualization.appPlayerController.player.teamId);
            view.gameObject.SetActive(!isHidden);
            _entityHud.gameObject.SetActive(!isHidden);
        }

        protected override void CreateView(EntityData entityData)
        {
            var unitEntityData = (UnitEntityData) entityData;
            var entityView = new GameObject(gameObject.name + " View");
            entityView.transform.SetParent(gameVisualization.entityViewContainer, false);

            var view = entityView.AddComponent<UnitView>();
            view.Initialize(template, viewData, unitEntityData.teamId);
            view.SetPos(gameVisualization.PointToVector3(unitEntityData.pos));

            this.view = view;
        }

        public override bool TryToDie()
        {
            // An entity that is already disposed counts as dead, so repeated calls stay true and
            // spawn no second effect.
            if (isDisposed) return true; 

            if (health != null && health.health <= 0)
            {
                // The effect is created before Dispose, because it reads view, body and template,
                // which Dispose releases or clears.
                CreateUnitDieEffect();
                Dispose();
                return true;
            }

            return false;
        }

        private void CreateUnitDieEffect()
        {
            Vector3 pos = view.transform.position;
            if (template.unitType == UnitType.Building)
            {
                // Size buckets: 1 or less is S, above 1 up to 3 is M, anything larger is L. A size
                // 2 building loads Game/Effects/DustSplatM with a destroy time of 1, while other
                // units get a BloodSplat prefab with 0.5.
                var sizeCategory = body.size <= 1 ? "S" : (body.size <= 3 ? "M" : "L");
                var effectGO = (GameObject) Object.Instantiate(
                    ClientFramework.App.PrefabCache.Instance.GetPrefab("Game/Effects/DustSplat" + sizeCategory), pos,
                    Quaternion.identity);
                effectGO.transform.SetParent(gameVisualization.entityViewContainer);
                var delayedDestroy = effectGO.AddComponent<DelayedDestroy>();
                delayedDestroy.time = 1f;
            }
            else
            {
                var sizeCategory = body.size <= 1 ? "S" : (body.size <= 3 ? "M" : "L");
                var effectGO =
                    (GameObject) Object.Instantiate(
                        ClientFramework.App.PrefabCache.Instance.GetPrefab("Game/Effects/BloodSplat" + sizeCategory),
                        pos, Quaternion.identity);
                effectGO.transform.SetParent(gameVisualization.entityViewContainer);
                var delayedDestroy = effectGO.AddComponent<DelayedDestroy>();
                delayedDestroy.time = 0.5f;
            }
        }

        public override void Dispose()
        {
            if (isDisposed) return;

            if (body != null)
            {
                body.Dispose();
                body = null;
            }
            if (health != null)
            {
                health.Dispose();
                health = null;
            }
            if (movement != null)
            {
                movement.Dispose();
                movement = null;
            }
            if (_entityHud != null)
            {
                _entityHud.Dispose();
                _entityHud = null;
            }

            if (gameVisualization != null)
            {
                // Removed before base.Dispose, because that call clears gameVisualization.
                gameVisualization.time.onBattlePhaseChanged -= OnBattleStateChanged;
            }
            
            template = null;

            base.Dispose();
        }
    }
}
