/*
 * Search node that carries its cost so far and an estimated total, and is ordered by the estimate
 * alone.
 */
using System;

namespace Games.TR.Core.Pathfinders.GridBased.PathFinders.AStar
{
    public class AStarNode : BaseGraphSearchNode<AStarNode>, IComparable<AStarNode>
    {
        public AStarNode(Point2D point, AStarNode origin, int score, int estimatedScore) : base(point, origin)
        {
            Score = score;
            EstimatedScore = estimatedScore;
        }

        public int Score { get; private set; }

        public int EstimatedScore { get; set; }

        /// <summary>
        /// Replaces cost, estimate and origin in one call; Score can change only here or in the
        /// constructor.
        /// </summary>
        public void Update(int score, int estimatedScore, AStarNode origin)
        {
            Score = score;
            EstimatedScore = estimatedScore;
            Origin = origin;
        }

        public int CompareTo(AStarNode other)
        {
            // Only EstimatedScore is compared, so nodes with equal estimates rank equal whatever
            // their Score.
            return EstimatedScore.CompareTo(other.EstimatedScore);
        }

        public override string ToString()
        {
            return string.Format("X = {0}, Y = {1}, Score = {2}, Estimated score = {3}", Point.X, Point.Y, Score, EstimatedScore);
        }
    }
}
