/*
 * Adapts CellPoint coordinates to an A* pathfinder over a fixed 31 by 60 grid. FindPath converts
 * both ends to Point2D, runs the search with the blocked-cell callback given at construction, and
 * wraps the resulting points in a CellPath. Dispose drops both references, and FindPath would fail
 * after that.
 */
using System;
using System.Collections.Generic;
using Framework.GameCore.Data;
using Games.TR.Core.Pathfinders.GridBased.PathFinders;
using Games.TR.Core.Pathfinders.GridBased.PathFinders.AStar;

namespace Games.TR.Core.Pathfinders
{
    public class CellPathfinder
    {
        private IPathfinder _internalPathfinder;
        private Func<int, int, bool> _isCellBlockedFunc;

        public CellPathfinder(Func<int, int, bool> isCellBlockedFunc)
        {
            _isCellBlockedFunc = isCellBlockedFunc;
            _internalPathfinder = new AStarPathfinder(MapWidth, MapHeight);
        }

        public bool isDisposed { get; private set; }

        private const int MapWidth = 31;

        private const int MapHeight = 60;

        internal Point2D GetPoint(CellPoint cellPoint)
        {
            // Any negative coordinate becomes Point2D.Empty, so two off-grid positions compare
            // equal and FindPath returns null for them.
            if (cellPoint.x < 0 || cellPoint.z < 0)
            {
                return Point2D.Empty;
            }

            return new Point2D(cellPoint.x, cellPoint.z);
        }
        
        public CellPath FindPath(CellPoint startPosition, CellPoint endPosition)
        {
            var startPoint = GetPoint(startPosition);
            var endPoint = GetPoint(endPosition);

            // The same start and end yield null, the same result as a failed search.
            if (startPoint == endPoint)
                return null;

            ICollection<Point2D> closedPoints;
            ICollection<Point2D> openPoints;
            var success = _internalPathfinder.TryFindPath(startPoint, endPoint, _isCellBlockedFunc, out closedPoints, out openPoints, true);
            if (!success)
            {
                return null;
            }
            
            // A successful search must supply at least a start and an end point; anything shorter
            // is treated as an internal error.
            if (closedPoints == null || closedPoints.Count < 2)
            {
                throw new InvalidOperationException();
            }

            var result = PathUtils.PointsToPath(closedPoints);
            return result;
        }

        public void Dispose()
        {
            if (isDisposed)
            {
                return;
            }

            isDisposed = true;
            _internalPathfinder = null;
            _isCellBlockedFunc = null;
        }
    }
}
