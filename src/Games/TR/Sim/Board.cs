/*
 * Holds the map as a flat grid of cells. Each cell carries its static cell data and the list of
 * bodies standing on it. Body components add and remove themselves from those lists, and the
 * blocking checks read both.
 */
using System.Collections.Generic;
using System.Linq;
using Games.TR.Data;
using Games.TR.Data.Static;
using Games.TR.Sim.Components;
using Framework.GameCore.Data;

namespace Games.TR.Sim
{
	public class BoardCell
	{
		public CellData data;
		public List<BodyComponent> bodies = new List<BodyComponent>();
	}

	public class Board
	{
		private List<BoardCell> _cells = new List<BoardCell>();

		public Board(MapData mapData)
		{
			this.mapData = mapData;

			// Cells are stored row by row, with z outer and x inner, matching the index used in
			// GetCell.
			for(int z = 0; z < mapData.length; z++)
			for(int x = 0; x < mapData.width; x++)
			{
				_cells.Add(new BoardCell()
				{
					data = mapData.GetCell(x, z)
				});
			}
		}

		public MapData mapData { get; private set; }
		public bool isDisposed { get; private set; }

		public BoardCell GetCell(CellPoint point)
		{
			return GetCell(point.x, point.z);
		}

		public BoardCell GetCell(int x, int z)
		{
			// Out-of-range coordinates return null rather than throwing; IsCellBlocked treats that
			// null as blocked.
			if ((x < 0) || (x >= mapData.width) || (z < 0) || (z >= mapData.length))
				return null;

			// Row-major index: on a board 8 wide, cell (3, 2) sits at 3 + 2 * 8 = 19.
			return _cells[x + z * mapData.width];
		}

		public bool IsCellBlocked(CellPoint cellPoint)
		{
			return IsCellBlocked(cellPoint.x, cellPoint.z);
		}

		public bool IsCellBlocked(int x, int z)
		{
			var cell = GetCell(x, z);

			// A cell is blocked if it is off the board, is not ground, or holds any body.
			return ((cell == null) || (cell.data.type != CellType.Ground) || (cell.bodies.Count > 0));
		}

		public bool IsCellBlocked(int x, int z, BodyComponent exceptBody)
		{
			var cell = GetCell(x, z);
			if ((cell == null) || (cell.data.type != CellType.Ground))
				return true;

			if (cell.bodies.Count == 0)
				return false;

			// The given body is ignored, so a body's own cells do not block it, but any other body
			// does.
			return cell.bodies.FirstOrDefault(b => b != exceptBody) != null;
		}

		public void Dispose()
		{
			if (isDisposed)
				return;

			isDisposed = true;

			foreach(var cell in _cells)
				cell.bodies.Clear();

			_cells.Clear();

			mapData = null;
		}
	}
}
