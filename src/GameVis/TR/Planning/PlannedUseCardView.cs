/*
 * Creates the marker view for a card whose use has been planned, choosing a spell or unit view
 * subclass from the card's static templates. The view holds the planned data and the owning
 * visualization until it is disposed.
 */
using ClientFramework;
using Games.TR.Data;
using UnityEngine;

namespace GameVis.TR.Planning
{
    public abstract class PlannedUseCardView : PumpBehaviour
    {
        #region resources
        /// <summary>
        /// Static, so it is loaded once and shared by every planned-card view.
        /// </summary>
        protected static Material markerMaterial = Resources.Load<Material>("Common/Materials/BlueSemiTransparent");
        #endregion

        protected GameVisualization _gameVisualization;

        public PlannedUseCardData data { get; private set; }

        /// <summary>
        /// Looking up the template by cardId throws for an unknown id. The data and visualization
        /// are assigned before Initialize so the subclass setup can read them; the new GameObject
        /// gets no name or parent here.
        /// </summary>
        public static PlannedUseCardView Create(PlannedUseCardData plannedUseCardData, GameVisualization gameVisualization)
        {
            var go = new GameObject();
            PlannedUseCardView plannedUseCardView;

            var cardTemplate = gameVisualization.staticGameData.cardTemplates[plannedUseCardData.cardId];

            // Cards whose action is Hit, or that spawn an area, become spell views; every other card
            // becomes a unit view, which PlannedUnitMovedEvent relies on.
            var spawnActionTemplate = cardTemplate.actionTemplate as Games.TR.Data.Static.Actions.SpawnActionTemplate;
            if (cardTemplate.actionTemplate.type == EntityActionType.Hit ||
                (spawnActionTemplate != null && gameVisualization.staticGameData.entityTemplates[spawnActionTemplate.entityTemplate].type == EntityType.Area))
            {
                plannedUseCardView = go.AddComponent<PlannedUseSpellCardView>();
            }
            else
            {
                plannedUseCardView = go.AddComponent<PlannedUseUnitCardView>();
            }

            plannedUseCardView.data = plannedUseCardData;
            plannedUseCardView._gameVisualization = gameVisualization;
            plannedUseCardView.Initialize();
            return plannedUseCardView;
        }

        /// <summary>
        /// Later calls return at once. References are dropped before the base cleanup runs.
        /// </summary>
        public override void Dispose()
        {
            if (isDisposed)
                return;

            data = null;
            _gameVisualization = null;

            base.Dispose();
        }
    }
}
