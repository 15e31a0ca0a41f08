using System;

namespace Games.TR.Core.Pathfinders.GridBased.PathFinders.AStar
{
    public class AStarPathfinder : BaseGraphSearchPathfinder<AStarNode, AStarMap>
    {
        public AStarPathfinder(int width, int height) : base(width, height) { }

        /// <summary>
        /// The new cost is the current cost plus the step to the neighbour. An unseen neighbour is
        /// opened with estimate = cost + heuristic. A known neighbour is opened again only when
        /// strictly cheaper, so among equal-cost routes the first origin stays; its older node is
        /// skipped once the cell is closed.
        /// </summary>
        protected override void OnPerformAlgorithm(AStarNode currentNode, AStarNode neighborNode, Point2D neighborPoint, Point2D endPoint, Func<int, int, bool> stopFunction)
        {
            var newScore = currentNode.Score + NeighborDistance(currentNode.Point, neighborPoint);

            if (neighborNode == null || newScore < neighborNode.Score)
            {
                Map.OpenNode(neighborPoint, currentNode, newScore, newScore + EstimatedDistance(neighborPoint, endPoint));
            }
        }
    }
}
