/*
 * Gives an entity a square footprint on the board. A solid body computes the cells its size covers
 * around pos and adds itself to each cell's body list, which makes the Board treat those cells as
 * blocked. A move or disposal first removes it from its old cells. Non-solid bodies never touch
 * the board.
 */
using GameVis.TR.Entities;
using Framework.GameCore.Data;
using System.Collections.Generic;

namespace GameVis.TR.Components {
    public class BodyComponent : EntityComponent {
        public Entity entity { get; private set; }
        public CellPoint pos { get; private set; }
        public int size { get; private set; }

        private bool _isSolidBody;

        private List<CellPoint> _boardPoints = new List<CellPoint>();

        public BodyComponent() {
        }

        protected override void Awake() {
            base.Awake();
            type = 2;
        }

        public void Init(CellPoint pos, Entity entity, int size, bool isSolidBody) {
            this.entity = entity;
            this.pos = pos;
            _isSolidBody = isSolidBody;
            this.pos = pos;
            this.size = size;
            RegisterBoardPoints();
        }

        public void SetPos(CellPoint pos) {
            if(this.pos == pos) {
                return;
            }
            
            this.pos = pos;
            RegisterBoardPoints();
        }

        public bool IsBlockingCell(CellPoint cellPoint) {
            if(!_isSolidBody) {
                return false;
            }
            return _boardPoints.Contains(cellPoint);
        }

        private void RegisterBoardPoints() {
            if(!_isSolidBody) {
                return;
            }
            // Old cells are released first, so a move never leaves the body listed twice or in
            // stale cells.
            UnregisterBoardPoints();

            // Odd sizes are centered: size 3 at (5, 5) covers 4 to 6 on both axes. Even sizes
            // reach one cell further toward higher coordinates: size 2 at (5, 5) covers 5 and 6.
            int fromCellX = pos.x - (size - 1) / 2;
            int fromCellZ = pos.z - (size - 1) / 2;

            for(int z = fromCellZ; z < fromCellZ + size; z++) {
                for(int x = fromCellX; x < fromCellX + size; x++) {
                    var cellPoint = new CellPoint(x, z);
                    var cell = entity.gameVisualization.board.GetCell(cellPoint);
                    // Cells off the map are skipped, so a body at the edge registers and blocks
                    // only its cells inside the map.
                    if(cell == null) {
                        continue;
                    }
                    _boardPoints.Add(cellPoint);
                    cell.bodies.Add(this);
                }
            }
        }

        private void UnregisterBoardPoints() {
            if(!_isSolidBody) {
                return;
            }

            foreach(var cellPoint in _boardPoints) {
                // _boardPoints holds only cells found at registration, so each lookup here finds a
                // cell.
                var cell = entity.gameVisualization.board.GetCell(cellPoint);
                cell.bodies.Remove(this);
            }
            _boardPoints.Clear();
        }

        public override void Dispose() {
            if(isDisposed) {
                return;
            }
            // Releasing the cells needs entity to reach the board, so it must run before entity is
            // nulled.
            UnregisterBoardPoints();
            entity = null;
            base.Dispose();
        }
    }  
}
