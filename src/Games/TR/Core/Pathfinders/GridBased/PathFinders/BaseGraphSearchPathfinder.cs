using System;
using System.Collections.Generic;
using Games.TR.Core.Pathfinders.GridBased.PathFinders.Dijkstra;
using Games.TR.Core.Pathfinders.Helpers;

namespace Games.TR.Core.Pathfinders.GridBased.PathFinders
{
    /// <summary>
    /// A best-first graph search over the 8 directions of the grid. Subclasses score each
    /// neighbour in OnPerformAlgorithm; the search ends when the end point is closed or no open
    /// node is left.
    /// </summary>
    public abstract class BaseGraphSearchPathfinder<TNode, TMap> : IPathfinder
        where TNode : BaseGraphSearchNode<TNode>, IComparable<TNode>
        where TMap : BaseDijkstraMap<TNode>
    {
        /// <summary>
        /// A straight step costs 10 and a diagonal one 14, about 10 times the square root of 2.
        /// </summary>
        private const int StraightDistance = 10;
        private const int DiagonalDistance = 14;

        protected BaseGraphSearchPathfinder(int width, int height)
        {
            Map = (TMap)Activator.CreateInstance(typeof(TMap), width, height);
        }

        protected TMap Map { get; private set; }

        protected abstract void OnPerformAlgorithm(TNode currentNode, TNode neighborNode, Point2D neighborPoint, Point2D endPoint, Func<int, int, bool> stopFunction);

        protected int NeighborDistance(Point2D point, Point2D neighborPoint)
        {
            return point.X != neighborPoint.X && point.Y != neighborPoint.Y ? DiagonalDistance : StraightDistance;
        }

        /// <summary>
        /// The cost of the cheapest route on an open grid: diagonal steps while both axes differ,
        /// straight ones for the rest. It never overestimates, so the search finds a shortest path.
        /// </summary>
        protected int EstimatedDistance(Point2D point, Point2D endPoint)
        {
            var dx = Math.Abs(endPoint.X - point.X);
            var dy = Math.Abs(endPoint.Y - point.Y);
            return StraightDistance * Math.Max(dx, dy) + (DiagonalDistance - StraightDistance) * Math.Min(dx, dy);
        }

        public bool TryFindPath(Point2D start, Point2D end, Func<int, int, bool> stopFunction,
            out ICollection<Point2D> path, out ICollection<Point2D> openPoints, bool optimize = true)
        {
            path = null;
            Map.Clear();

            if (Map.IsInside(start) && Map.IsInside(end))
            {
                Map.OpenFirstNode(start, end);
                TNode currentNode;
                while ((currentNode = Map.CloseTopNode()) != null)
                {
                    if (currentNode.Point == end)
                    {
                        path = BuildPath(currentNode, optimize);
                        break;
                    }

                    foreach (var direction in DirectionHelper.GetValues(true))
                    {
                        var neighborPoint = DirectionHelper.GetNextStep(currentNode.Point, direction, 1);
                        if (!Map.IsInside(neighborPoint) || Map.IsClosed(neighborPoint) || stopFunction(neighborPoint.X, neighborPoint.Y))
                        {
                            continue;
                        }

                        OnPerformAlgorithm(currentNode, Map.GetOpenNode(neighborPoint), neighborPoint, end, stopFunction);
                    }
                }
            }

            openPoints = Map.GetOpenPoints();
            return path != null;
        }

        private static List<Point2D> BuildPath(TNode endNode, bool optimize)
        {
            var points = new List<Point2D>();
            for (var node = endNode; node != null; node = node.Origin)
            {
                points.Insert(0, node.Point);
            }

            if (!optimize)
            {
                return points;
            }

            // Keeps the ends and every point where the direction changes.
            var result = new List<Point2D> { points[0] };
            for (int i = 1; i < points.Count - 1; i++)
            {
                if (DirectionHelper.InfereDirection(points[i - 1], points[i]) != DirectionHelper.InfereDirection(points[i], points[i + 1]))
                {
                    result.Add(points[i]);
                }
            }
            if (points.Count > 1)
            {
                result.Add(points[points.Count - 1]);
            }

            return result;
        }
    }
}
