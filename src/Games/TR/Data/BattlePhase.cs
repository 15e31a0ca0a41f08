namespace Games.TR.Data
{
	/// <summary>
	/// The phases of a battle in the order they run. The visualization names the first two phases
	/// Planning1 (or Movement) and Planning2; these aliases share their values, so every lookup in
	/// the rules' phases finds the same entry.
	/// </summary>
	public enum BattlePhase
	{
		BonusUnit,
		Planning,
		Battle,
		OverTime,

		Planning1 = BonusUnit,
		Movement = BonusUnit,
		Planning2 = Planning
	}
}
