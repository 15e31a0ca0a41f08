namespace Games.TR.Data
{
	/// <summary>
	/// The event types of the game's own events. They keep clear of the framework's battle events
	/// (1, 2), BattlePhaseChangedEvent (3), GameDisposing (8) and the entity events (101, 102),
	/// which go through the same messenger.
	/// </summary>
	public enum GameEventType : byte
	{
		ActionAdded = 10,
		ActionChanged = 11,
		ActionComplete = 12,
		ActionFailed = 13,
		EffectAdded = 14,
		EffectRemoved = 15,
		TimeSync = 16,
		SpellCardUsed = 17,
		PlannedUnitMoved = 18
	}
}
