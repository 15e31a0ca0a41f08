/*
 * Grid-cell helpers for pathfinding and unit placement. RasterizeLine turns a segment into cells
 * and, when given a blocked-cell callback, drops blocked cells through FixLine; TrimPath and
 * FindFirstWalkableOnLine build on it. Free-cell lookup starts at FindFreeCell and widens square
 * rings in FindFreeCellAround. FindUnitPlaces and FindUnitPlace use that lookup to spread units
 * over a center cell and its eight neighbours.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Framework.GameCore.Data;
using Games.TR.Core.Pathfinders;
using Games.TR.Core.Pathfinders.Helpers;

namespace Games.TR.Core
{
    public static class PathUtils
    {
        private static Func<Point2D, CellPoint> ps;
        private static Func<Point2D, CellPoint> pt;

        /// <summary>
        /// Offsets for up to nine units: the center first, then its eight neighbours.
        /// FindUnitPlaces indexes this list by unit number, so asking for more than nine throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        private static readonly List<CellPoint> localPoints = new List<CellPoint>
        {
            new CellPoint(0, 0),
            new CellPoint(1, 0),
            new CellPoint(0, -1),
            new CellPoint(1, -1),
            new CellPoint(-1, 0),
            new CellPoint(-1, -1),
            new CellPoint(0, 1),
            new CellPoint(1, 1),
            new CellPoint(-1, 1)
        };

        /// <summary>
        /// Floors the helper's distance to a whole number of cells; FixLine treats any value above
        /// 1 as a gap.
        /// </summary>
        public static int GetDistance(CellPoint from, CellPoint to)
        {
            return (int) Math.Floor(HeuristicHelper.RealEuclideanDistance(from.x, from.z, to.x, to.z));
        }

        /// <summary>
        /// If the rasterizer's final cell is not equal to the target, that cell is dropped. The
        /// optional callback then removes blocked cells in place, and FixLine's continuity result
        /// is discarded.
        /// </summary>
        public static List<CellPoint> RasterizeLine(CellPoint from, CellPoint to, Func<int, int, bool> isBlockedFunc = null)
        {
            List<CellPoint> r = LineRasterizer.EnumerateLine(from.x, from.z, to.x, to.z, true).Select(point2D => new CellPoint(point2D.X, point2D.Y)).ToList();
            if (r.Last() != to)
            {
                r.RemoveAt(r.Count - 1);
            }

            if (isBlockedFunc != null)
            {
                FixLine(ref r, isBlockedFunc);
            }

            return r;
        }

        public static CellPath PointsToPath(ICollection<Point2D> rawPoints)
        {
            var newPoints = rawPoints.Select(point2D => new CellPoint(point2D.X, point2D.Y)).ToList();

            var path = new CellPath(newPoints);

            return path;
        }

        /// <summary>
        /// Walks the segments from the end backwards, so removing point i+1 never shifts an index
        /// still to be visited. Each segment is rasterized without its blocked cells. If fewer than
        /// two cells remain, the segment's end point is removed; otherwise the end point becomes
        /// the last free cell. For points A,B,C it handles B→C first, then A→B.
        /// </summary>
        public static void TrimPath(CellPath cellPath, Func<int, int, bool> isBlockedFunc)
        {
            for (int i = cellPath.points.Count - 2; i >= 0; i--)
            {
                List<CellPoint> rastPoints = RasterizeLine(cellPath.points[i], cellPath.points[i + 1], isBlockedFunc);
                if (rastPoints.Count < 2)
                {
                    cellPath.points.RemoveAt(i + 1);
                }
                else
                {
                    cellPath.points[i + 1] = rastPoints.Last();
                }
            }
        }

        /// <summary>
        /// Returns false when the list is empty before or after filtering. Otherwise it returns
        /// true unless some cell lay more than one cell away from the last unblocked cell before
        /// it.
        /// </summary>
        public static bool FixLine(ref List<CellPoint> points, Func<int, int, bool> isBlockedFunc)
        {
            if (points.Count == 0)
            {
                return false;
            }

            bool pathBroken = false;
            CellPoint prevPoint = points[0];

            for (var i = 0; i < points.Count; i++)
            {
                CellPoint p = points[i];

                if (GetDistance(prevPoint, p) > 1)
                {
                    pathBroken = true;
                }

                if (isBlockedFunc(p.x, p.z))
                {
                    // Decrementing i after RemoveAt keeps the next element, which slid into slot
                    // i, from being skipped.
                    points.RemoveAt(i);
                    i--;
                }
                else
                {
                    prevPoint = p;
                }
            }

            if (points.Count == 0)
            {
                return false;
            }

            pathBroken = pathBroken && !(GetDistance(prevPoint, points[points.Count - 1]) > 1);

            return !pathBroken;
        }

        public static CellPoint FindFirstWalkableOnLine(CellPoint from, CellPoint to, Func<int, int, bool> isCellBlocked)
        {
            var points = RasterizeLine(from, to, isCellBlocked);
            // Null when the line has no unblocked cell.
            return points != null && points.Count > 0 ? points[0] : null;
        }

        /// <summary>
        /// Returns the point itself if it is free. Otherwise it returns the nearest free cell on
        /// the first ring that has one, up to maxRadius (5 by default). Null for a null point or
        /// when every ring is blocked.
        /// </summary>
        public static CellPoint FindFreeCell(CellPoint point, Func<CellPoint, bool> isBlockedFunc, int maxRadius = 5)
        {
            if (point == null)
            {
                return null;
            }

            if (!isBlockedFunc(point))
            {
                return point;
            }

            return FindFreeCellAround(point, isBlockedFunc, 1, maxRadius);
        }

        /// <summary>
        /// Chosen cells are not passed back to isCellBlockedFunc, so unless the callback tracks
        /// them itself, two units can receive the same cell. Throws a plain Exception when a unit
        /// finds no free cell within radius 5.
        /// </summary>
        public static List<CellPoint> FindUnitPlaces(CellPoint centerPoint, int unitCount, Func<CellPoint, bool> isCellBlockedFunc)
        {
            var selectedPoints = new List<CellPoint>();

            for (int i = 0; i < unitCount; i++)
            {
                var freePoint = FindFreeCell(
                    new CellPoint(centerPoint.x + localPoints[i].x, centerPoint.z + localPoints[i].z),
                    isCellBlockedFunc);
                if (freePoint == null)
                {
                    throw new Exception();
                }

                selectedPoints.Add(freePoint);
            }

            return selectedPoints;
        }

        public static CellPoint FindUnitPlace(CellPoint centerPoint, Func<CellPoint, bool> isCellBlockedFunc)
        {
            return FindUnitPlaces(centerPoint, 1, isCellBlockedFunc)[0];
        }

        /// <summary>
        /// Scans the perimeter of the square at Chebyshev distance radius as four sides of 2*radius
        /// cells, 8*radius cells in all. The strict comparison keeps the earliest cell when
        /// distances are equal. For radius 1 the offsets are scanned as
        /// (-1,-1),(0,-1),(1,-1),(1,0),(1,1),(0,1),(-1,1),(-1,0).
        /// </summary>
        private static CellPoint FindFreeCellAround(CellPoint centerPoint, Func<CellPoint, bool> isBlockedFunc, int radius,
            int maxRadius)
        {
            CellPoint cellPoint;
            CellPoint bestCellPoint = null;
            int bestCellDist = 0;
            int dist; 

            for (var n = -radius; n < radius; n++)
            {
                cellPoint = new CellPoint(centerPoint.x + n, centerPoint.z - radius);
                if (isBlockedFunc(cellPoint))
                {
                    continue;
                }

                dist = GetDistance(centerPoint, cellPoint);
                
                if (bestCellPoint == null || bestCellDist > dist)
                {
                    bestCellPoint = cellPoint;
                    bestCellDist = dist;
                }
            }

            for (var n = -radius; n < radius; n++)
            {
                cellPoint = new CellPoint(centerPoint.x + radius, centerPoint.z + n);
                if (isBlockedFunc(cellPoint))
                {
                    continue;
                }

                dist = GetDistance(centerPoint, cellPoint);
                
                if (bestCellPoint == null || bestCellDist > dist)
                {
                    bestCellPoint = cellPoint;
                    bestCellDist = dist;
                }
            }

            for (var n = radius; n > -radius; n--)
            {
                cellPoint = new CellPoint(centerPoint.x + n, centerPoint.z + radius);
                if (isBlockedFunc(cellPoint))
                {
                    continue;
                }

                dist = GetDistance(centerPoint, cellPoint);
                
                if (bestCellPoint == null || bestCellDist > dist)
                {
                    bestCellPoint = cellPoint;
                    bestCellDist = dist;
                }
            }

            for (var n = radius; n > -radius; n--)
            {
                cellPoint = new CellPoint(centerPoint.x - radius, centerPoint.z + n);
                if (isBlockedFunc(cellPoint))
                {
                    continue;
                }

                dist = GetDistance(centerPoint, cellPoint);
                
                if (bestCellPoint == null || bestCellDist > dist)
                {
                    bestCellPoint = cellPoint;
                    bestCellDist = dist;
                }
            }

            if (bestCellPoint != null)
            {
                return bestCellPoint;
            }

            // Recurses one ring outward until maxRadius. The ring passed in is always scanned, so
            // even maxRadius 0 checks ring 1.
            if (radius < maxRadius)
            {
                return FindFreeCellAround(centerPoint, isBlockedFunc, radius + 1, maxRadius);
            }

            return null;
        }
    }
}
