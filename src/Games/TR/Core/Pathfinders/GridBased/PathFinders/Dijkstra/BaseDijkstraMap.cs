using System;
using System.Collections.Generic;
using Games.TR.Core.Pathfinders.Helpers;

namespace Games.TR.Core.Pathfinders.GridBased.PathFinders.Dijkstra
{
    /// <summary>
    /// The nodes of one search on a width x height grid: the open ones in a priority queue, the
    /// closed ones marked. Subclasses create the nodes.
    /// </summary>
    public abstract class BaseDijkstraMap<T> where T : BaseGraphSearchNode<T>, IComparable<T>
    {
        private readonly T[,] _nodes;
        private readonly bool[,] _closed;
        private readonly PriorityQueue<T> _openNodes = new PriorityQueue<T>();

        protected BaseDijkstraMap(int width, int height)
        {
            Width = width;
            Height = height;
            _nodes = new T[width, height];
            _closed = new bool[width, height];
        }

        public int Width { get; private set; }
        public int Height { get; private set; }

        protected abstract T OnCreateFirstNode(Point2D startPoint, Point2D endPoint);

        protected abstract T OnCreateNode(Point2D point, T origin, params object[] arguments);

        public bool IsInside(Point2D point)
        {
            return point.X >= 0 && point.X < Width && point.Y >= 0 && point.Y < Height;
        }

        public void Clear()
        {
            Array.Clear(_nodes, 0, _nodes.Length);
            Array.Clear(_closed, 0, _closed.Length);
            _openNodes.Clear();
        }

        public void OpenFirstNode(Point2D startPoint, Point2D endPoint)
        {
            Add(OnCreateFirstNode(startPoint, endPoint));
        }

        public void OpenNode(Point2D point, T origin, params object[] arguments)
        {
            Add(OnCreateNode(point, origin, arguments));
        }

        /// <summary>
        /// Takes the best open node and closes it. A node whose cell was closed meanwhile is
        /// skipped, so the result is null once no open node is left.
        /// </summary>
        public T CloseTopNode()
        {
            while (_openNodes.Count > 0)
            {
                var node = _openNodes.Dequeue();
                if (!_closed[node.Point.X, node.Point.Y])
                {
                    _closed[node.Point.X, node.Point.Y] = true;
                    return node;
                }
            }

            return null;
        }

        public bool IsClosed(Point2D point)
        {
            return _closed[point.X, point.Y];
        }

        /// <summary>
        /// The node at a cell that is open and not yet closed, else null.
        /// </summary>
        public T GetOpenNode(Point2D point)
        {
            return _closed[point.X, point.Y] ? null : _nodes[point.X, point.Y];
        }

        public List<Point2D> GetOpenPoints()
        {
            var result = new List<Point2D>();
            for (int x = 0; x < Width; x++)
                for (int y = 0; y < Height; y++)
                    if (_nodes[x, y] != null && !_closed[x, y])
                        result.Add(new Point2D(x, y));
            return result;
        }

        private void Add(T node)
        {
            _nodes[node.Point.X, node.Point.Y] = node;
            _openNodes.Enqueue(node);
        }
    }
}
