namespace Games.TR.Data
{
	/// <summary>
	/// The type byte of a game command; GameSimulation picks its handler by these values.
	/// </summary>
	public enum GameCommandType : byte
	{
		SurrenderGameCommand = 1,
		UseSpellCard = 2,
		MovePlannedUnit = 3
	}
}
