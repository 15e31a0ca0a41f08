using System;

namespace Games.TR.Core.Pathfinders.Helpers
{
	/// <summary>
	/// The four sides are single bits and the diagonals their combinations.
	/// </summary>
	[Flags]
	public enum DirectionType
	{
		None = 0,
		North = 1,
		East = 2,
		South = 4,
		West = 8,
		NorthEast = North | East,
		SouthEast = South | East,
		SouthWest = South | West,
		NorthWest = North | West
	}
}
