/*
 * Gives a serializable board cell value semantics: equality, hashing and == all compare x and z.
 */
using ProtoBuf;

namespace Framework.GameCore.Data
{
    /// <summary>
    /// A board cell: x to the right, z away from TeamA. Compares by value, and == handles null.
    /// </summary>
    [ProtoContract]
    public class CellPoint
    {
        [ProtoMember(1)] public int x;

        [ProtoMember(2)] public int z;

        public CellPoint()
        {
        }

        public CellPoint(int x, int z)
        {
            this.x = x;
            this.z = z;
        }

        public CellPoint MakeClone()
        {
            return new CellPoint(x, z);
        }

        public override bool Equals(object obj)
        {
            var other = obj as CellPoint;
            return other != null && other.x == x && other.z == z;
        }

        public override int GetHashCode()
        {
            // Mixes both coordinates, e.g. (1,2) gives 397 ^ 2 = 399, so equal points hash alike,
            // as Equals requires.
            return (x * 397) ^ z;
        }

        public static bool operator ==(CellPoint a, CellPoint b)
        {
            // Testing ReferenceEquals first makes null == null true and keeps Equals from being
            // called on a null left side.
            return ReferenceEquals(a, b) || (!ReferenceEquals(a, null) && a.Equals(b));
        }

        public static bool operator !=(CellPoint a, CellPoint b)
        {
            return !(a == b);
        }

        public override string ToString()
        {
            return "(" + x + "," + z + ")";
        }
    }
}
