using ClientFramework;
using Games.TR.Data;
using UnityEngine;

namespace GameVis.TR.Planning
{
    /// <summary>
    /// A view of one planned card use; Create picks the concrete subclass from the card's action
    /// type.
    /// </summary>
    public abstract class PlannedUseCardView : PumpBehaviour
    {
        #region resources
        protected static Material markerMaterial = Resources.Load<Material>("Common/Materials/BlueSemiTransparent");
        #endregion

        protected GameVisualization _gameVisualization;

        public PlannedUseCardData data { get; private set; }

        public static PlannedUseCardView Create(PlannedUseCardData plannedUseCardData, GameVisualization gameVisualization)
        {
            var go = new GameObject();
            PlannedUseCardView plannedUseCardView;

            var cardTemplate = gameVisualization.staticGameData.cardTemplates[plannedUseCardData.cardId];

            // Cards whose action is Hit become spell views; every other action type becomes a unit
            // view, which PlannedUnitMovedEvent relies on.
            if (cardTemplate.actionTemplate.type == EntityActionType.Hit)
            {
                plannedUseCardView = go.AddComponent<PlannedUseSpellCardView>();
            }
            else
            {
                plannedUseCardView = go.AddComponent<PlannedUseUnitCardView>();
            }

            // Data and the owning visualization are set before Initialize so that subclasses can
            // use them there.
            plannedUseCardView.data = plannedUseCardData;
            plannedUseCardView._gameVisualization = gameVisualization;
            plannedUseCardView.Initialize();
            return plannedUseCardView;
        }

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
