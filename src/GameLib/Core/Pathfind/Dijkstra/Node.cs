/*
 * Holds one vertex's Dijkstra search state: whether it is settled, its best known total cost, and
 * the edge that reached it at that cost.
 */
namespace GameLib.Core.Pathfind.Dijkstra
{
    public class Node
    {
        /// <summary>
        /// Marks a vertex not yet reached. At -1 it would look cheaper than any real cost, so check
        /// for it before comparing costs.
        /// </summary>
        public const int INFINITY = -1;

        private bool _visited;
        private int _vertexID;
        private int _aggregateCost;
        private Edge _edgeWithLowestCost;

        public Node(int id)
        {
            _visited = false;
            _vertexID = id;
            _aggregateCost = INFINITY;
            _edgeWithLowestCost = null;
        }

        public int Id { get { return _vertexID; } }
        public int AggregateCost { get { return _aggregateCost; } set { _aggregateCost = value; } }
        public bool Visited { get { return _visited; } set { _visited = value; } }
        internal Edge EdgeWithLowestCost { get { return _edgeWithLowestCost; } set { _edgeWithLowestCost = value; } }

        public override string ToString()
        {
            return "Vertex ID: " + _vertexID;
        }
    }
}
