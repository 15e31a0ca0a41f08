/*
 * Places a selected spell card by supplying three overrides to UseCardHandler. CreateMarker builds
 * the hidden preview marker. A hit gets a sphere whose diameter is the hit's area size. Any other
 * action gets a flat quad, sized from the spawned entity when that entity is an area and 1
 * otherwise. UpdateTaretPoint snaps the pointer's cell to a free cell nearby. IsCellBlocked counts
 * only cells outside the board as blocked, so a spell may target any board cell.
 */
using Framework.GameCore.Data;
using Games.TR.Core;
using Games.TR.Data;
using Games.TR.Data.Static;
using Games.TR.Data.Static.Entities;
using GameVis.TR.UI;
using UnityEngine;

namespace GameVis.TR.PlayerControls
{
    public class SpellUseCardHandler : UseCardHandler
    {
        
        public SpellUseCardHandler() : base()
        {
        }

        protected override void CreateMarker()
        {
            float size = 1;
            int count = 1;
            // A spawn of a non-area entity keeps size 1, and so does any action type other than
            // spawn or hit.
            if (card.template.actionTemplate.type == EntityActionType.Spawn)
            {
                Games.TR.Data.Static.Actions.SpawnActionTemplate actionTemplate = (Games.TR.Data.Static.Actions.SpawnActionTemplate)card.template.actionTemplate;
                EntityTemplate entityTemplate = this._appPlayerController.gameVisualization.staticGameData.entityTemplates[actionTemplate.entityTemplate];
                if (entityTemplate.type == EntityType.Area)
                {
                    AreaEntityTemplate areaEntityTemplate = (AreaEntityTemplate)entityTemplate;
                    size = areaEntityTemplate.size;
                }
            }
            else if (card.template.actionTemplate.type == EntityActionType.Hit)
            {
                Games.TR.Data.Static.Actions.HitActionTemplate actionTemplate = (Games.TR.Data.Static.Actions.HitActionTemplate)card.template.actionTemplate;
                size = actionTemplate.areaSize;
            }

            for (int i = 0; i < count; i++)
            {
                GameObject marker = new GameObject();                
                GameObject markerQuad;
                if (card.template.actionTemplate.type == EntityActionType.Hit)
                {
                    markerQuad = GameObject.CreatePrimitive(PrimitiveType.Sphere);
                    markerQuad.transform.localPosition = Vector3.zero;
                    markerQuad.transform.localScale = Vector3.one * size;
                }
                else
                {
                    markerQuad = GameObject.CreatePrimitive(PrimitiveType.Quad);
                    markerQuad.transform.localPosition = new Vector3(0, 1, 0);
                    // The quad is turned to lie flat on the board, facing up, size by size cells.
                    markerQuad.transform.localRotation = Quaternion.Euler(90, 0, 0);
                    markerQuad.transform.localScale = new Vector3(size, size, 1);
                }
                MeshRenderer meshRenderer = markerQuad.GetComponent<MeshRenderer>();
                meshRenderer.material = markerMaterial;
                markerQuad.transform.SetParent(marker.transform, false);

                // Markers start inactive, and the visibility flag below is set to match.
                marker.SetActive(false);
                _markers.Add(marker);
            }
            _markersVisible = false;
        }

        protected override bool IsCellBlocked(CellPoint point)
        {
            BoardCell cell = _appPlayerController.gameVisualization.board.GetCell(point);
            return cell == null;
        }

        protected override void UpdateTaretPoint(CellPoint rawPoint)
        {
            // The target is cleared first, so a null or off-board point leaves no target.
            _targetPoint = null;
            if (rawPoint == null)
            {
                return;
            }

            var cell = _appPlayerController.gameVisualization.board.GetCell(rawPoint);
            if (cell == null)
            {
                return;
            }

            _targetPoint = PathUtils.FindFreeCell(rawPoint, IsCellBlocked, 5);
        }
    }
}
