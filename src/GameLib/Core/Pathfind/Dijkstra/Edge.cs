namespace GameLib.Core.Pathfind.Dijkstra
{
    /// <summary>
    /// A link between two nodes; Node keeps the one by which it was reached at the lowest cost.
    /// </summary>
    public class Edge
    {
    }
}
