namespace Games.TR.Core.Pathfinders.GridBased.PathFinders
{
    /// <summary>
    /// A searched cell; Origin is the node it was reached from, so following Origin from the end
    /// gives the path back to the start.
    /// </summary>
    public abstract class BaseGraphSearchNode<T> where T : BaseGraphSearchNode<T>
    {
        protected BaseGraphSearchNode(Point2D point, T origin)
        {
            Point = point;
            Origin = origin;
        }

        public Point2D Point { get; private set; }

        public T Origin { get; protected set; }
    }
}
