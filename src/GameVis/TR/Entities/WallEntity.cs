/*
 * Visual entity for a wall. Its view is a cube as wide as the map, placed at the wall's position.
 * A wall HUD and a health component track its health against the maximum wall health set in the
 * rules. Unlike units and players, it sets no fog-of-war visibility and subscribes to no phase
 * events.
 */
using Framework.GameCore.Data;
using Games.TR.Data;
using Games.TR.Data.Entities;
using GameVis.TR.Components;
using GameVis.TR.Entities.Views;
using UnityEngine;

namespace GameVis.TR.Entities
{
    public class WallEntity : Entity
    {
        private UI.EntityHud _entityHud;
        
        public HealthComponent health
        {
            get; private set;
        }

        protected override void Awake()
        {
            entityType = EntityType.Wall;
        }

        public override bool Initialize(EntityData entityData)
        {
            // Base setup runs first here, because CreateView needs only the map width and the wall
            // position, not anything set below.
            if (!base.Initialize(entityData)) return false;
            
            // Throws InvalidCastException if the data is not WallEntityData.
            var wallEntityData = (WallEntityData) entityData;
            health = gameObject.AddComponent<HealthComponent>();

            var isEnemy = !(gameVisualization.appPlayerController.player.teamId == entityData.teamId);

            _entityHud = ClientFramework.UI.UIElement.Create<UI.EntityHud>("Game/UI/WallHud", ClientFramework.UI.AppUI.instance.GetLayer(-5));
            _entityHud.target = view.transform;
            _entityHud.SetHealth(wallEntityData.health);
            // Walls use a fixed HUD: level 0, size 10 and height 2, with maximum health taken from
            // the game rules.
            _entityHud.SetMaxHealth(gameVisualization.rules.wallHealth);
            _entityHud.SetLevel(0);
            _entityHud.SetSizeAndHeight(10, 2);
            _entityHud.SetIsEnemy(isEnemy);
            _entityHud.UpdatePosition();
            
            health.Init(wallEntityData.health, _entityHud);

            return true;
        }

        protected override void CreateView(EntityData entityData)
        {
            var wallEntityData = (WallEntityData) entityData;
            
            var entityView = new GameObject(gameObject.name + " View");
            entityView.transform.SetParent(gameVisualization.entityViewContainer, false);

            var view = entityView.AddComponent<WallView>();
            // The width comes from the board's map data, so the wall spans the whole map.
            view.Initialize(gameVisualization.board.mapData.width);
            view.SetPos(gameVisualization.PointToVector3(wallEntityData.pos));

            this.view = view;
        }
        
        public override void Dispose()
        {
            if (isDisposed) return;

            if (health != null)
            {
                health.Dispose();
                health = null;
            }
            if (_entityHud != null)
            {
                _entityHud.Dispose();
                _entityHud = null;
            }

            base.Dispose();
        }
    }
}
