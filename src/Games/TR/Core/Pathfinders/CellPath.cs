/*
 * Path as an ordered list of cells, with index lookups that return null instead of throwing.
 */
using System.Collections.Generic;
using Framework.GameCore.Data;

namespace Games.TR.Core.Pathfinders
{
    public class CellPath
    {
        public List<CellPoint> points;

        public CellPath(List<CellPoint> points)
        {
            // Stores the caller's list itself, so edits made through points, such as those
            // TrimPath makes, are seen by whoever holds that list.
            this.points = points;
        }

        public CellPoint GetNode(int index)
        {
            if (points == null || index < 0 || index >= points.Count)
            {
                return null;
            }

            return points[index];
        }

        public CellPoint GetLastNode()
        {
            if (points == null || points.Count == 0)
            {
                return null;
            }

            return points[points.Count - 1];
        }
    }
}
