/*
 * Translates between grid directions and coordinate offsets for the pathfinders. Directions are
 * DirectionType flag values, with x growing to the East and y growing to the South. GetNextStep
 * turns a direction into a step offset, and InfereDirection goes the other way, from two points or
 * from a delta. Rotate, Reverse and GetValues move around the compass. The allowDiagonals switch
 * decides whether rotation and enumeration use all eight directions or only the four cardinal
 * ones. Every method is static and keeps no state.
 */
using System.Collections.Generic;

namespace Games.TR.Core.Pathfinders.Helpers
{
	public class DirectionHelper 
	{
		/// <summary>
		/// Adds the offset from the overload below to startPoint; for example, start (5, 5), South
		/// and 3 steps give (5, 8).
		/// </summary>
		public static Point2D GetNextStep(Point2D startPoint, DirectionType direction, int steps)
		{
			Point2D p = GetNextStep(direction, steps);
			return new Point2D(startPoint.X + p.X, startPoint.Y + p.Y);
		}

		/// <summary>
		/// Builds the offset flag by flag, so a direction with both the North and East flags and 2
		/// steps gives (2, -2). If opposite flags are both set, the later check wins (East over
		/// West, South over North), and None gives (0, 0).
		/// </summary>
		public static Point2D GetNextStep(DirectionType direction, int steps)
		{
			int x = 0, y = 0;
			if (direction.HasFlag(DirectionType.West))
				x = -steps;
			if (direction.HasFlag(DirectionType.East))
				x = steps;
			if (direction.HasFlag(DirectionType.North))
				y = -steps;
			if (direction.HasFlag(DirectionType.South))
				y = steps;
			return new Point2D(x, y);
		}

		/// <summary>
		/// leftSide true picks RotateLeft, so repeated calls with the same side keep walking the
		/// compass in one direction.
		/// </summary>
		public static DirectionType Rotate(DirectionType direction, bool leftSide, bool allowDiagonals)
		{
			return leftSide ? RotateLeft(direction, allowDiagonals) : RotateRight(direction, allowDiagonals);
		}

		/// <summary>
		/// Turns counterclockwise. With diagonals it moves one eighth (North to NorthWest); without
		/// them a cardinal turns a quarter (North to West) and a diagonal snaps to its
		/// counterclockwise cardinal (NorthEast to North). Any value outside the eight named
		/// directions, including None, matches no case and returns None.
		/// </summary>
		public static DirectionType RotateLeft(DirectionType direction, bool allowDiagonals)
		{
			var newDirection = DirectionType.None;

			if (allowDiagonals)
			{
				switch(direction)
				{
					case DirectionType.North: newDirection = DirectionType.NorthWest; break;
					case DirectionType.NorthEast: newDirection = DirectionType.North; break;
					case DirectionType.East: newDirection = DirectionType.NorthEast; break;
					case DirectionType.SouthEast: newDirection = DirectionType.East; break;
					case DirectionType.South: newDirection = DirectionType.SouthEast; break;
					case DirectionType.SouthWest: newDirection = DirectionType.South; break;
					case DirectionType.West: newDirection = DirectionType.SouthWest; break;
					case DirectionType.NorthWest: newDirection = DirectionType.West; break;
				}
			}
			else
			{
				switch(direction)
				{
					case DirectionType.North: newDirection = DirectionType.West; break;
					case DirectionType.NorthEast: newDirection = DirectionType.North; break;
					case DirectionType.East: newDirection = DirectionType.North; break;
					case DirectionType.SouthEast: newDirection = DirectionType.East; break;
					case DirectionType.South: newDirection = DirectionType.East; break;
					case DirectionType.SouthWest: newDirection = DirectionType.South; break;
					case DirectionType.West: newDirection = DirectionType.South; break;
					case DirectionType.NorthWest: newDirection = DirectionType.West; break;
				}
			}

			return newDirection;
		}

		/// <summary>
		/// Mirror of RotateLeft, turning clockwise: North goes to NorthEast with diagonals and to
		/// East without them. Without diagonals a diagonal snaps to its clockwise cardinal
		/// (NorthEast to East), and unmatched input returns None.
		/// </summary>
		public static DirectionType RotateRight(DirectionType direction, bool allowDiagonals)
		{
			var newDirection = DirectionType.None;

			if (allowDiagonals)
			{
				switch(direction)
				{
					case DirectionType.North: newDirection = DirectionType.NorthEast; break;
					case DirectionType.NorthEast: newDirection = DirectionType.East; break;
					case DirectionType.East: newDirection = DirectionType.SouthEast; break;
					case DirectionType.SouthEast: newDirection = DirectionType.South; break;
					case DirectionType.South: newDirection = DirectionType.SouthWest; break;
					case DirectionType.SouthWest: newDirection = DirectionType.West; break;
					case DirectionType.West: newDirection = DirectionType.NorthWest; break;
					case DirectionType.NorthWest: newDirection = DirectionType.North; break;
				}
			}
			else
			{
				switch(direction)
				{
					case DirectionType.North: newDirection = DirectionType.East; break;
					case DirectionType.NorthEast: newDirection = DirectionType.East; break;
					case DirectionType.East: newDirection = DirectionType.South; break;
					case DirectionType.SouthEast: newDirection = DirectionType.South; break;
					case DirectionType.South: newDirection = DirectionType.West; break;
					case DirectionType.SouthWest: newDirection = DirectionType.West; break;
					case DirectionType.West: newDirection = DirectionType.North; break;
					case DirectionType.NorthWest: newDirection = DirectionType.North; break;
				}
			}

			return newDirection;
		}

		/// <summary>
		/// The delta is next minus previous, so swapping the two points gives the opposite flags.
		/// </summary>
		public static DirectionType InfereDirection(Point2D previousPoint, Point2D nextPoint)
		{
			int dx = nextPoint.X - previousPoint.X;
			int dy = nextPoint.Y - previousPoint.Y;
			return InfereDirection(dx, dy);
		}

		/// <summary>
		/// Only the sign of each delta counts, so (3, -7) and (1, -1) both give the East and North
		/// flags together, and (0, 0) gives None.
		/// </summary>
		public static DirectionType InfereDirection(int deltaX, int deltaY)
		{
			DirectionType direction = DirectionType.None;
			if (deltaX < 0) direction |= DirectionType.West;
			if (deltaX > 0) direction |= DirectionType.East;
			if (deltaY < 0) direction |= DirectionType.North;
			if (deltaY > 0) direction |= DirectionType.South;
			return direction;
		}

		/// <summary>
		/// Maps each of the eight named directions to its opposite; any other value, such as None
		/// or an unnamed mix of flags, returns None.
		/// </summary>
		public static DirectionType Reverse(DirectionType direction)
		{
			DirectionType result = DirectionType.None;

			switch (direction)
			{
				case DirectionType.North: result = DirectionType.South; break;
				case DirectionType.NorthEast: result = DirectionType.SouthWest; break;
				case DirectionType.East: result = DirectionType.West; break;
				case DirectionType.SouthEast: result = DirectionType.NorthWest; break;
				case DirectionType.South: result = DirectionType.North; break;
				case DirectionType.SouthWest: result = DirectionType.NorthEast; break;
				case DirectionType.West: result = DirectionType.East; break;
				case DirectionType.NorthWest: result = DirectionType.SouthEast; break;
				default: result = DirectionType.None; break;
			}

			return result;
		}

		/// <summary>
		/// Yields directions clockwise starting at North: four cardinals when allowDiagonals is
		/// false, or eight with the diagonals in between. As an iterator it runs only when
		/// enumerated, and each enumeration starts again from North.
		/// </summary>
		public static IEnumerable<DirectionType> GetValues(bool allowDiagonals)
		{
			yield return DirectionType.North;
			if (allowDiagonals) yield return DirectionType.NorthEast;
			yield return DirectionType.East;
			if (allowDiagonals) yield return DirectionType.SouthEast;
			yield return DirectionType.South;
			if (allowDiagonals) yield return DirectionType.SouthWest;
			yield return DirectionType.West;
			if (allowDiagonals) yield return DirectionType.NorthWest;		
		}

	}
}
