using System;
using System.Collections.Generic;

namespace Games.TR.Core.Pathfinders
{
    public interface IPathfinder
    {
        /// <summary>
        /// Searches from start to end over the cells that stopFunction does not reject. path runs
        /// from start to end; with optimize it keeps only the points where the direction changes.
        /// openPoints are the cells still open when the search ended.
        /// </summary>
        bool TryFindPath(Point2D start, Point2D end, Func<int, int, bool> stopFunction,
            out ICollection<Point2D> path, out ICollection<Point2D> openPoints, bool optimize = true);
    }
}
