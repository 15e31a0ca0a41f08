/*
 * Node factory for A* built on the shared Dijkstra map. The start node gets score 0 and a
 * heuristic estimate; later nodes take their score and estimate from the arguments.
 */
using Games.TR.Core.Pathfinders.GridBased.PathFinders.Dijkstra;
using Games.TR.Core.Pathfinders.Helpers;

namespace Games.TR.Core.Pathfinders.GridBased.PathFinders.AStar
{
    public class AStarMap : BaseDijkstraMap<AStarNode>
    {
        public AStarMap(int width, int height) : base(width, height) { }

        protected override AStarNode OnCreateFirstNode(Point2D startPoint, Point2D endPoint)
        {
            return new AStarNode(startPoint, null, 0, HeuristicHelper.FastEuclideanDistance(startPoint, endPoint));
        }

        protected override AStarNode OnCreateNode(Point2D point, AStarNode origin, params object[] arguments)
        {
            // Arguments are read by position, score then estimate, the order AStarPathfinder uses;
            // a missing one becomes 0, and a value that is not an int throws InvalidCastException
            // on unboxing.
            var score = arguments != null && arguments.Length > 0 ? (int)arguments[0] : 0;
            var estimatedScore = arguments != null && arguments.Length > 1 ? (int)arguments[1] : 0;
            return new AStarNode(point, origin, score, estimatedScore);
        }
    }
}
