using System;
using System.Collections.Generic;

namespace Games.TR.Core.Pathfinders.Helpers
{
	public static class LineRasterizer
	{
		/// <summary>
		/// The cells of the line from (x1, y1) to (x2, y2), both ends included, by Bresenham's
		/// algorithm. With allowDiagonals a step may change both coordinates; without, each step
		/// changes one, so the cells are 4-connected.
		/// </summary>
		public static IEnumerable<Point2D> EnumerateLine(int x1, int y1, int x2, int y2, bool allowDiagonals = false)
		{
			int dx = Math.Abs(x2 - x1);
			int dy = -Math.Abs(y2 - y1);
			int sx = x1 < x2 ? 1 : -1;
			int sy = y1 < y2 ? 1 : -1;
			int error = dx + dy;
			int x = x1;
			int y = y1;

			yield return new Point2D(x, y);
			while (x != x2 || y != y2)
			{
				int doubleError = 2 * error;
				bool stepX = doubleError >= dy;
				bool stepY = doubleError <= dx;
				if (stepX && stepY && !allowDiagonals)
				{
					// One axis at a time: the x step first, then the y step as its own cell.
					error += dy;
					x += sx;
					yield return new Point2D(x, y);
					error += dx;
					y += sy;
				}
				else
				{
					if (stepX)
					{
						error += dy;
						x += sx;
					}
					if (stepY)
					{
						error += dx;
						y += sy;
					}
				}
				yield return new Point2D(x, y);
			}
		}
	}
}
