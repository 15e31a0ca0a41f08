/*
 * Shows a planned unit card as the group of unit views it would spawn, laid out around a center
 * cell. Initialize builds one unit view per spawned unit under the visualization's entity
 * container and hides them. It then places them at the slot named by the card data's player and
 * slot ids. Later, SetVisible shows or hides the group and SetPosition lays it out around a new
 * center; Player and UnitMoveHandler both call these. Dispose gives each unit view its own
 * disposal.
 */
using Framework.GameCore.Data;
using Games.TR.Core;
using Games.TR.Data;
using Games.TR.Data.Static;
using Games.TR.Data.Static.Entities;
using System.Collections.Generic;
using UnityEngine;

namespace GameVis.TR.Planning
{
    public class PlannedUseUnitCardView : PlannedUseCardView
    {
        /// <summary>
        /// Holds one view per unit of the spawn action's amount. The views are built in Initialize,
        /// then disposed and removed in Dispose.
        /// </summary>
        private List<GameVis.TR.Entities.Views.UnitView> _unitViews = new List<GameVis.TR.Entities.Views.UnitView>();
        /// <summary>
        /// Holds the last center given to SetPosition, so an unchanged center can skip the layout
        /// search.
        /// </summary>
        private CellPoint _centerPoint;
        /// <summary>
        /// Holds the cells found for the current center; entry i is where _unitViews[i] stands.
        /// </summary>
        private List<CellPoint> _unitPoints;

        public PlannedUseUnitCardView() : base()
        {
        }
        
        protected override bool Initialize()
        {
            if (!base.Initialize())
            {
                return false;
            }

            CardTemplate cardTemplate = this._gameVisualization.staticGameData.cardTemplates[this.data.cardId];
            Games.TR.Data.Static.Actions.SpawnActionTemplate actionTemplate = (Games.TR.Data.Static.Actions.SpawnActionTemplate)cardTemplate.actionTemplate;
            UnitEntityTemplate unitEntityTemplate = (UnitEntityTemplate)this._gameVisualization.staticGameData.entityTemplates[actionTemplate.entityTemplate];
            UnitViewData unitViewData = (UnitViewData)this._gameVisualization.staticGameViewData.entities[unitEntityTemplate.viewDataId];
            
            // units
            for (int i = 0, iMax = actionTemplate.amount; i < iMax; i++)
            {
                GameObject unitViewContainer = new GameObject(this.gameObject.name + " View");
                unitViewContainer.transform.SetParent(this._gameVisualization.entityViewContainer, false);
                GameVis.TR.Entities.Views.UnitView unitView = unitViewContainer.AddComponent<GameVis.TR.Entities.Views.UnitView>();
                unitView.Initialize(unitEntityTemplate, unitViewData, this.data.teamId);
                _unitViews.Add(unitView);
            }

            // The views stay hidden until SetVisible(true) is called, as
            // Player.RefreshPlannedUnitsVisibility does when fog of war allows it.
            SetVisible(false);

            SetPosition(this._gameVisualization.slots.slotsByPlayers[this.data.playerId][this.data.slotId]);

            return true;
        }

        public void SetVisible(bool visible)
        {
            for (int i = 0, iMax = _unitViews.Count; i < iMax; i++)
            {
                _unitViews[i].gameObject.SetActive(visible);
            }
        }

        public void SetPosition(CellPoint point)
        {
            // With the same center as last time the layout would not change, so the search is
            // skipped.
            if(_centerPoint == point)
            {
                return;
            }

            int unitsCount = _unitViews.Count;
            _centerPoint = point;
            // The board's blocking test steers where the units go. The loop below then reads one
            // result per view, by index.
            _unitPoints = PathUtils.FindUnitPlaces(_centerPoint, unitsCount, this._gameVisualization.board.IsCellBlocked);
            for (int i = 0; i < unitsCount; i++)
            {
                _unitViews[i].SetPos( this._gameVisualization.PointToVector3(this._unitPoints[i]));
            }
        }

        public override void Dispose()
        {
            if (this.isDisposed)
            {
                return;
            }

            foreach (var unitView in this._unitViews)
            {
                unitView.Dispose();
            }
            this._unitViews.Clear();

            base.Dispose();
        }
    }
}
