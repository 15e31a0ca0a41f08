namespace Games.TR.Sim
{
	/// <summary>
	/// Events of the simulation itself that are not game events.
	/// </summary>
	public enum TREventType
	{
		GameDisposing = 8
	}
}
