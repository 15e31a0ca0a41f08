namespace Games.TR.Data
{
	/// <summary>
	/// The AI calls the spells that it aims at enemies HitSpell; they are the Spell cards.
	/// </summary>
	public enum CardType
	{
		Unit,
		Spell,

		HitSpell = Spell
	}
}
