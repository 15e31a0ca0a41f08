/*
 * Runtime state of one card from a CardTemplate, made of a cooldown and a used flag. The card is
 * ready only when unused with zero cooldown, and GetData snapshots it into CardData keyed by
 * template id.
 */
using Games.TR.Data;
using Games.TR.Data.Static;

namespace Games.TR.Sim
{
	public class Card
	{
		public Card(CardTemplate template)
		{
			this.template = template;
		}

		public CardTemplate template { get; private set; }
		public int cooldown { get; set; }
		public bool isUsed { get; set; }

		public bool readyToUse
		{
			get { return (!isUsed) && (cooldown == 0); }
		}

		public bool isDisposed { get; private set; }

		public CardData GetData()
		{
			return new CardData()
			{
				cardTemplate = template.id,
				cooldown = cooldown,
				isUsed = isUsed
			};
		}

		public void Dispose()
		{
			if (isDisposed)
				return;

			template = null;
			isDisposed = true;
		}
	}
}
