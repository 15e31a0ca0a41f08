/*
 * Shows a planned spell card on the board as a flat square marker at the card's planned point.
 * Initialize lets the base view set up first, then takes the square's side length from the card's
 * action: the spawned area entity's size for a spawn, or the hit's area size for any other action.
 * The marker is a bare parent object holding one textured quad. Dispose destroys the marker before
 * the base disposal runs.
 */
using Framework.GameCore.Data;
using Games.TR.Core;
using Games.TR.Data;
using Games.TR.Data.Static;
using Games.TR.Data.Static.Entities;
using UnityEngine;

namespace GameVis.TR.Planning
{
    public class PlannedUseSpellCardView : PlannedUseCardView
    {
        private GameObject _marker;

        public PlannedUseSpellCardView() : base()
        {
        }

        protected override bool Initialize()
        {
            if (!base.Initialize())
            {
                return false;
            }

            int size = 0;

            CardTemplate cardTemplate = this._gameVisualization.staticGameData.cardTemplates[this.data.cardId];
            // Only two action kinds are handled here. For a spawn, the spawned entity template is
            // cast to an area entity. Any other action type is cast to a hit template.
            if (cardTemplate.actionTemplate.type == EntityActionType.Spawn)
            {
                Games.TR.Data.Static.Actions.SpawnActionTemplate actionTemplate = (Games.TR.Data.Static.Actions.SpawnActionTemplate)cardTemplate.actionTemplate;
                AreaEntityTemplate areaEntityTemplate = (AreaEntityTemplate)this._gameVisualization.staticGameData.entityTemplates[actionTemplate.entityTemplate];
                size = areaEntityTemplate.size;
            }
            else
            {
                Games.TR.Data.Static.Actions.HitActionTemplate actionTemplate = (Games.TR.Data.Static.Actions.HitActionTemplate)cardTemplate.actionTemplate;
                size = actionTemplate.areaSize;
            }
            GameObject marker = new GameObject();
            GameObject markerQuad = GameObject.CreatePrimitive(PrimitiveType.Quad);
            // The quad sits one unit above the marker's origin.
            markerQuad.transform.localPosition = new Vector3(0, 1, 0);
            // The quad is turned to lie flat on the board, facing up, size by size cells.
            markerQuad.transform.localRotation = Quaternion.Euler(90, 0, 0);
            markerQuad.transform.localScale = new Vector3(size, size, 1);
            MeshRenderer meshRenderer = markerQuad.GetComponent<MeshRenderer>();
            meshRenderer.material = PlannedUseCardView.markerMaterial;
            // Passing false keeps the offset, rotation and scale set above as local values under
            // the parent, so placing the parent on the next step carries the quad with it.
            markerQuad.transform.SetParent(marker.transform, false);

            marker.transform.position = _gameVisualization.PointToVector3(this.data.point);

            _marker = marker;

            return true;
        }
    

        public override void Dispose()
        {
            if (this.isDisposed)
            {
                return;
            }

            // Unity's bool test on an object is false once that object has been destroyed.
            if(_marker)
            {
                GameObject.Destroy(_marker);
                _marker = null;
            }

            base.Dispose();
        }
    }
}
