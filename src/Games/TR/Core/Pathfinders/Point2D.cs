/*
 * Mutable integer point used for grid coordinates, compared by value through Equals and the ==
 * operator.
 */
using System;

namespace Games.TR.Core.Pathfinders
{
	public struct Point2D
	{
		public Point2D(int x, int y)
		{
			this.x = x;
			this.y = y;
		}

		/// <summary>
		/// Unpacks a 32-bit value: the low 16 bits become X and the high 16 bits become Y, each
		/// sign-extended by the short cast, so 0x0002FFFF gives X = -1 and Y = 2.
		/// </summary>
		public Point2D(int dw)
		{
			x = (short) LOWORD(dw);
			y = (short) HIWORD(dw);
		}

		/// <summary>
		/// Default value (0, 0), which is exactly what IsEmpty tests for.
		/// </summary>
		public static readonly Point2D Empty;

		public bool IsEmpty
		{
			get { return x == 0 && y == 0; }
		}

		public int X
		{
			get { return x; }
			set { x = value; }
		}

		public int Y
		{
			get { return y; }
			set { y = value; }
		}

		public override bool Equals(Object obj)
		{
			if (!(obj is Point2D))
				return false;
				
			Point2D comp = (Point2D) obj;
			return comp.X == X && comp.Y == Y;
		}

		public override int GetHashCode()
		{
			return x ^ y;
		}

		/// <summary>
		/// Changes this struct in place; when called on a copy, such as a value read from a
		/// property, only that copy moves.
		/// </summary>
		public void Offset(int dx, int dy)
		{
			X += dx;
			Y += dy;
		}

		public void Offset(Point2D p)
		{
			Offset(p.X, p.Y);
		}

		public override string ToString()
		{
			return "{X=" + X + ",Y=" + Y + "}";
		}

		private static int HIWORD(int n)
		{
			return (n >> 16) & 0xffff;
		}

		private static int LOWORD(int n)
		{
			return n & 0xffff;
		}

		public static bool operator == (Point2D left, Point2D right)
		{
			return left.X == right.X && left.Y == right.Y;
		}

		public static bool operator != (Point2D left, Point2D right)
		{
			return !(left == right);
		}

		private int x;
		private int y;
	}
}
