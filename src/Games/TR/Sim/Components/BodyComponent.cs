/*
 * Places entities on the board grid. A body stores a center position and registers itself in the
 * body list of each board cell it covers, which is how Board.IsCellBlocked sees it. SetPos checks
 * the new center, stores it and re-registers the footprint. Unit bodies cover an odd-sized square
 * around the center, and only solid bodies register or unregister cells.
 */
using Games.TR.Sim;
using Games.TR.Sim.Entities;
using Framework.GameCore.Data;
using System.Collections.Generic;
using System;

namespace Games.TR.Sim.Components
{
	public class UnitBodyComponent : BodyComponent
	{
		public UnitBodyComponent(Entity entity, int size, bool isSolidBody)
			: base (entity, BodyType.Unit, isSolidBody)
		{
			// An odd size gives a square centered on pos.
			if (size % 2 != 1)
				throw new Exception("size " + size + " should be odd");

			this.size = size;
		}

		public int size { get; private set; }

		protected override void RegisterBoardPoints()
		{
			if (!isSolidBody)
				return;

			// Clears the previous footprint before adding the new one, so a move leaves no stale
			// cell entries.
			UnregisterBoardPoints();

			// Size 3 at (5, 5) covers x and z from 4 to 6.
			int left = pos.x - (size - 1) / 2;
			int top = pos.z - (size - 1) / 2;
			for (int z = top; z < top + size; z++)
				for (int x = left; x < left + size; x++)
				{
					var cellPoint = new CellPoint(x, z);
					var cell = entity.simulation.board.GetCell(cellPoint);
					// Cells off the board are skipped, so a body near an edge covers fewer cells.
					if (cell == null)
						continue;

					_boardPoints.Add(cellPoint);
					cell.bodies.Add(this);
				}
		}
	}

	public class WallBodyComponent : BodyComponent
	{
		public WallBodyComponent(Entity entity, int width)
			: base (entity, BodyType.Wall, true)
		{
			this.width = width;
		}

		public int width { get; private set; }

		protected override void RegisterBoardPoints()
		{
			base.RegisterBoardPoints();
		}
	}

	public class BodyComponent : EntityComponent
	{
		public enum BodyType
		{
			Unit,
			Wall
		}

		protected List<CellPoint> _boardPoints = new List<CellPoint>();

		protected BodyComponent(Entity entity, BodyType bodyType, bool isSolidBody)
			: base (entity, EntityComponentType.BodyComponent)
		{
			this.bodyType = bodyType;
			this.isSolidBody = isSolidBody;
		}

		public BodyType bodyType { get; private set; }
		public CellPoint pos { get; private set; }
		public bool isSolidBody { get; private set; }

		public void SetPos(CellPoint newPos)
		{
			if (pos == newPos)
				return;

			// Only the new center cell is checked. This body itself is ignored, so a move into its
			// own footprint is allowed.
			var isBlockedCell = entity.simulation.board.IsCellBlocked(newPos.x, newPos.z, this);
			if (isBlockedCell)
				throw new Exception(newPos.ToString());

			pos = newPos.MakeClone();
			RegisterBoardPoints();
		}

		public bool IsBlockingCell(CellPoint cellPoint)
		{
			if (!isSolidBody)
				return false;

			return _boardPoints.Contains(cellPoint);
		}

		protected virtual void RegisterBoardPoints()
		{
		}

		protected void UnregisterBoardPoints()
		{
			if (!isSolidBody)
				return;

			// Removes this body from every cell it registered in; Dispose relies on this so the
			// board keeps no disposed body.
			foreach(var point in _boardPoints)
			{
				var bo = entity.simulation.board.GetCell(point);
				bo.bodies.Remove(this);
			}

			_boardPoints.Clear();
		}

		public override void Dispose()
		{
			if (isDisposed)
				return;

			UnregisterBoardPoints();

			base.Dispose();
		}
	}
}
