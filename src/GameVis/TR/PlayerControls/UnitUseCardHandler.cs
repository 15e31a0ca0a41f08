/*
 * Places unit-spawn cards on the board. It builds one marker per unit of the spawn amount, sized
 * from the unit template, and turns a touched cell into the player's nearest free slot as the
 * target. The base UseCardHandler calls CreateMarker at initialization and again on a fresh touch.
 * On each drag it calls UpdateTaretPoint and, for non-Hit cards, passes IsCellBlocked to
 * PathUtils.FindUnitPlaces to spread the markers. The target is a slot position rather than the
 * touched cell. A slot counts as taken while any of the player's planned card uses names it.
 */
using System.Linq;
using Framework.GameCore.Data;
using Games.TR.Core;
using Games.TR.Data;
using Games.TR.Data.Static.Actions;
using Games.TR.Data.Static.Entities;
using UnityEngine;

namespace GameVis.TR.PlayerControls
{
    public class UnitUseCardHandler : UseCardHandler
    {
        /// <summary>
        /// Slot index chosen by the last UpdateTaretPoint call; -1 when the touch is off the board
        /// or no free slot lies within reach.
        /// </summary>
        private int _targetSlotIndex = -1;

        public UnitUseCardHandler()
        {
        }

        protected override bool Initialize()
        {
            if (!base.Initialize())
                return false;

            return true;
        }

        /// <summary>
        /// Builds amount marker roots, each holding a primitive with the shared marker material.
        /// Hit cards get a sphere scaled evenly by the unit size. Other cards get a cylinder raised
        /// one unit so its base sits at the root, scaled by size on X and Z. Markers start inactive
        /// until UpdateMarkerPosition places them.
        /// </summary>
        protected override void CreateMarker()
        {
            // Both casts require a SpawnActionTemplate whose entity template is a
            // UnitEntityTemplate; any other type throws InvalidCastException.
            var spawnActionTemplate = (SpawnActionTemplate) card.template.actionTemplate;
            var entityTemplate = _appPlayerController.gameVisualization.staticGameData.entityTemplates[spawnActionTemplate.entityTemplate];
            var unitTemplate = (UnitEntityTemplate)entityTemplate;
            var size = unitTemplate.size;

            var amount = spawnActionTemplate.amount;
            for (var i = 0; i < amount; i++)
            {
                var go = new GameObject();
                GameObject markerVisual;
                if(card.template.actionTemplate.type == EntityActionType.Hit)
                {
                    markerVisual = GameObject.CreatePrimitive(PrimitiveType.Sphere);
                    markerVisual.transform.localPosition = Vector3.zero;

                    markerVisual.transform.localScale = Vector3.one*size;
                }
                else
                {
                    markerVisual = GameObject.CreatePrimitive(PrimitiveType.Cylinder);
                    markerVisual.transform.localPosition = new Vector3(0f, 1f, 0f);

                    markerVisual.transform.localScale = new Vector3(size, 1f, size);

                }
                var meshRenderer = markerVisual.GetComponent<MeshRenderer>();
                meshRenderer.material = markerMaterial;
                // With worldPositionStays false, the local offset and scale set above stay
                // relative to the root.
                markerVisual.transform.SetParent(go.transform, false);
                go.SetActive(false);
                _markers.Add(go);
            }

            _markersVisible = false;
        }



        /// <summary>
        /// The target is reset first so every early return leaves none. A touch off the board or on
        /// a cell of type None gives no target; otherwise the closest free slot in range becomes
        /// the target.
        /// </summary>
        protected override void UpdateTaretPoint(CellPoint rawPoint)
        {
            _targetPoint = null;
            _targetSlotIndex = -1;

            if (rawPoint == null)
                return;

            BoardCell cell = _appPlayerController.gameVisualization.board.GetCell(rawPoint);
            if (cell == null || cell.data.type == CellType.None)
                return;

            _targetSlotIndex = FindFreeSlot(rawPoint);
            // The slot point is cloned, so later changes to _targetPoint leave the slot data
            // untouched.
            if (_targetSlotIndex >= 0)
                _targetPoint = _appPlayerController.gameVisualization.slots.slotsByPlayers[_appPlayerController.player.id][_targetSlotIndex].MakeClone();
        }

        /// <summary>
        /// FindUnitPlaces uses this to reject marker cells. For spawn cards that create units, a
        /// cell is blocked when it is missing, not Ground, or already holds a body. For other
        /// spawns and other action types, only a missing cell blocks.
        /// </summary>
        protected override bool IsCellBlocked(CellPoint point)
        {
            var cell = _appPlayerController.gameVisualization.board.GetCell(point);
            if (card.template.actionTemplate.type == EntityActionType.Spawn)
            {
                var spawnTemplate = (SpawnActionTemplate) card.template.actionTemplate;
                var entityTemplate = _appPlayerController.gameVisualization.staticGameData.entityTemplates[spawnTemplate.entityTemplate];
                if (entityTemplate.type != EntityType.Unit)
                {
                    return cell == null;
                }
                else
                {
                    if(cell == null || cell.data.type != CellType.Ground || cell.bodies.Count > 0)
                        return true;
                    return false;
                }
            }
            else
            {
                return cell == null;
            }
        }

        /// <summary>
        /// Scans every slot index of the player and skips slots named by a planned card use or
        /// farther than 6 from the touch. It keeps the closest slot, and ties go to the lower index
        /// because only a strictly smaller distance replaces it. For example, free slots 0, 1 and 2
        /// at distances 7, 4 and 4 give 1.
        /// </summary>
        private int FindFreeSlot(CellPoint rawPos)
        {
            var result = -1;
            var maxDist = 0;
            for (var i = 0; i < _appPlayerController.gameVisualization.slots.slotsPerPlayer; i++)
            {
                if (_appPlayerController.player.plannedUseCards.Values.Any(c => c.data.slotId == i))
                    continue;

                var d = PathUtils.GetDistance(rawPos, _appPlayerController.gameVisualization.slots.slotsByPlayers[_appPlayerController.player.id][i]);
                if (d > 6)
                    continue;
                // maxDist holds the smallest distance so far; the result < 0 test accepts the
                // first candidate at any distance.
                if (result < 0 || d < maxDist)
                {
                    maxDist = d;
                    result = i;
                }
            }

            return result;
        }


        public override void Dispose()
        {
            if (isDisposed)
                return;

            base.Dispose();
        }
    }
}
