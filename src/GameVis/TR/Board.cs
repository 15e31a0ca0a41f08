/*
 * Keeps a flat grid of cells built from map data, pairing each cell with the bodies that currently
 * occupy it. Cells are stored row by row, z outer and x inner, so a cell sits at index x + z *
 * width. Lookups outside the map return null, and a cell counts as blocked when it is off the map,
 * is not ground, or holds any body. BodyComponent adds itself to and removes itself from the
 * cells' body lists.
 */
using GameVis.TR.Components;
using Framework.GameCore.Data;
using Games.TR.Data.Static;
using System.Collections.Generic;
using Games.TR.Data;

namespace GameVis.TR {      
    public class BoardCell {
        public CellData data;
        /// <summary>
        /// Filled and emptied by BodyComponent as solid bodies register and release their cells.
        /// </summary>
        public List<BodyComponent> bodies = new List<BodyComponent>();
    }

    public class Board {
        public MapData mapData { get; private set; }

        private List<BoardCell> _cells = new List<BoardCell>();

        public Board(MapData mapData) {
            this.mapData = mapData;

            for(int z = 0; z < mapData.length; z++) {
                for(int x = 0; x < mapData.width; x++) {
                    _cells.Add(new BoardCell { data = mapData.GetCell(x, z) });
                }
            }
        }

        public bool isDisposed { get; private set; }

        public BoardCell GetCell(CellPoint point) {
            if(point == null) {
                return null;
            }
            return GetCell(point.x, point.z);
        }

        public BoardCell GetCell(int x, int z) {
            if(x < 0 || x >= mapData.width || z < 0 || z >= mapData.length) {
                return null;
            }
            // Row-major index: on a map 10 wide, cell (3, 2) is 3 + 2 * 10 = 23.
            return _cells[x + z * mapData.width];
        }

        public bool IsCellBlocked(CellPoint cellPoint) {
            // Unlike GetCell, this overload does not check for null, so the caller must pass a
            // point.
            return IsCellBlocked(cellPoint.x, cellPoint.z);
        }

        public bool IsCellBlocked(int x, int z) {
            var boardCell = GetCell(x, z);
            // Off-map points count as blocked, and any registered body blocks its cell whatever
            // the cell type.
            return boardCell == null || boardCell.data.type != CellType.Ground || boardCell.bodies.Count > 0;
        }

        // ====================== Disposing ======================

        public void Dispose() {
            if(isDisposed) {
                return;
            }
            isDisposed = true;
            foreach(var cell in _cells) {
                cell.bodies.Clear();
            }
            _cells.Clear();
            mapData = null;
        }
    }
}
