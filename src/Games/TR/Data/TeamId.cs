namespace Games.TR.Data
{
	/// <summary>
	/// Exactly the two teams and Unknown: the end of a battle is checked for every other value.
	/// </summary>
	public enum TeamId
	{
		Unknown = 0,
		TeamA,
		TeamB
	}
}
