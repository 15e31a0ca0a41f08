namespace Games.TR.Data
{
	/// <summary>
	/// Bit values, so that 0 can stand for no unit type.
	/// </summary>
	public enum UnitType
	{
		Troop = 1,
		Flying = 2,
		Building = 4
	}
}
