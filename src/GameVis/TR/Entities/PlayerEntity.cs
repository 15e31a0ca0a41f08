/*
 * Visual entity for a player avatar. It places the view just outside its team's edge of the map.
 * Under fog of war it hides players whose team differs from the local player's, and it re-checks
 * this on each battle phase change until overtime.
 */
using Framework.GameCore.Data;
using Games.TR.Data;
using Games.TR.Data.Entities;
using GameVis.TR.Entities.Views;
using UnityEngine;

namespace GameVis.TR.Entities
{
    public class PlayerEntity : Entity
    {
        protected override void Awake()
        {
            entityType = EntityType.Player;
        }

        protected override void CreateView(EntityData entityData)
        {
            // Team A sits two rows before row 0 and team B two rows past the last row, with x
            // spread evenly over the width. For example, with width 10 and two players per team,
            // team A player 1 gives 10·1/3 ≈ 3.33, rounded up to column 4. Team B player 3 has
            // index 1 and gives 10·2/3 ≈ 6.67, column 7, so team B's order runs from the right.
            var playersPerTeam = gameVisualization.rules.playersPerTeam;
            CellPoint pos = null;

            if (entityData.teamId == TeamId.TeamA)
            {
                var index = entityData.playerId;
                var x = gameVisualization.mapData.width * index / (playersPerTeam + 1f);

                pos = new CellPoint((int) System.Math.Ceiling(x), 0 - 2);
            }
            else
            {
                // Team B player ids are expected to start at playersPerTeam.
                var index = entityData.playerId - playersPerTeam;
                var x = gameVisualization.mapData.width * (playersPerTeam - index + 1) / (playersPerTeam + 1f);

                pos = new CellPoint((int) System.Math.Ceiling(x), gameVisualization.mapData.length - 1 + 2);
            }

            var entityView = new GameObject(gameObject.name + " View");
            entityView.transform.SetParent(gameVisualization.entityViewContainer, false);

            var view = entityView.AddComponent<PlayerView>();
            view.Initialize("Mage", entityData.teamId);
            view.SetPos(gameVisualization.PointToVector3(pos));

            this.view = view;
        }

        public override bool Initialize(EntityData entityData)
        {
            if (!base.Initialize(entityData)) return false;

            var isHidden = gameVisualization.battlePhaseRules.fogOfWar &&
                           !(this.teamId == gameVisualization.appPlayerController.player.teamId);

            view.gameObject.SetActive(!isHidden);

            // Dispose removes this handler again.
            gameVisualization.time.onBattlePhaseChanged += OnBattleStateChanged;

            return true;
        }

        private void OnBattleStateChanged()
        {
            // Once overtime begins, visibility stays as it was.
            if (gameVisualization.time.battlePhase == BattlePhase.OverTime) return;

            var isHidden = gameVisualization.battlePhaseRules.fogOfWar &&
                           !(this.teamId == gameVisualization.appPlayerController.player.teamId);

            view.gameObject.SetActive(!isHidden);
        }

        public override void Dispose()
        {
            if (isDisposed) return;

            // Unsubscribes before base.Dispose, because that call clears gameVisualization.
            if (gameVisualization != null)
            {
                gameVisualization.time.onBattlePhaseChanged -= OnBattleStateChanged;
            }

            base.Dispose();
        }
    }
}
