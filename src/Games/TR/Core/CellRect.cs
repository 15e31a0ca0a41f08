/*
 * Axis-aligned rectangle of grid cells on the x/z plane, given by a corner cell and a size.
 */
using Framework.GameCore.Data;

namespace Games.TR.Core
{
    public class CellRect
    {
        public CellRect() { }

        public CellRect(CellPoint pos, CellPoint size)
        {
            this.pos = pos;
            this.size = size;
        }

        public CellPoint pos { get; private set; }
        public CellPoint size { get; private set; }

        /// <summary>
        /// Half-open test: pos is inside, pos + size is not. For pos (2,3) and size (4,1), x from 2
        /// to 5 qualifies, and only z 3.
        /// </summary>
        public bool IsInRect(CellPoint point)
        {
            return point.x >= pos.x && point.x < (pos.x + size.x)
                                    && point.z >= pos.z && point.z < (pos.z + size.z);
        }

        /// <summary>
        /// The object initializer can use the private setters because it runs inside the class;
        /// both points go through MakeClone rather than being assigned directly.
        /// </summary>
        public CellRect MakeClone()
        {
            var cellRect = new CellRect
            {
                pos = pos.MakeClone(),
                size = size.MakeClone()
            };
            return cellRect;
        }

        public override string ToString()
        {
            return string.Format("[CellRect pos={0} size={1}]", pos, size);
        }
    }
}
