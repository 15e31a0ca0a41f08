/*
 * Distance measures between grid points for pathfinding heuristics. The fast version skips the
 * square root and returns the squared distance, which keeps the order of distances but not their
 * scale: (0, 0) to (3, 4) gives 25 there and 5 from the real version.
 */
using System;

namespace Games.TR.Core.Pathfinders.Helpers
{
	public class HeuristicHelper
	{
		public static int FastEuclideanDistance(Point2D start, Point2D end)
		{
			return FastEuclideanDistance(start.X, start.Y, end.X, end.Y);
		}

		public static int FastEuclideanDistance(int startX, int startY, int endX, int endY)
		{
			return (endX - startX) * (endX - startX) + (endY - startY) * (endY - startY);
		}

		public static float RealEuclideanDistance(Point2D start, Point2D end)
		{
			return RealEuclideanDistance(start.X, start.Y, end.X, end.Y);
		}

		public static float RealEuclideanDistance(int startX, int startY, int endX, int endY)
		{
			return (float) Math.Sqrt((endX - startX) * (endX - startX) + (endY - startY) * (endY - startY));
		}
	}
}
