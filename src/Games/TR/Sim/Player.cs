using System.Collections.Generic;
using System.Linq;
using Framework.GameCore.Data;
using Games.TR.Data;
using Games.TR.Data.Events;
using Games.TR.Sim.Entities;

namespace Games.TR.Sim
{
	/// <summary>
	/// A player of the battle: its decks, mana and planned units. The unit deck stands planned in
	/// the player's own slots from the start; during planning the player only moves those cards
	/// between slots, and they spawn when Battle begins. Spell cards are cast at once, in the phases
	/// that allow them, and each cast sets the cooldown of all the player's spell cards.
	/// GameVis.TR.Player keeps the same rules on the client.
	/// </summary>
	public class Player
	{
		private GameSimulation _simulation;
		private BattlePhase _battlePhase;
		private readonly Dictionary<int, PlannedUseCardData> _plannedUseCards = new Dictionary<int, PlannedUseCardData>();

		public Player(int id, PlayerDescription description, GameSimulation simulation)
		{
			this.id = id;
			teamId = description.teamId;
			userId = description.userId;
			userName = description.userName;
			_simulation = simulation;

			unitCards = CreateCards(description.unitCards);
			spellCards = CreateCards(description.spellCards);

			var slots = simulation.slots.slotsByPlayers[id];
			foreach (var card in unitCards.Values)
			{
				var slotId = _plannedUseCards.Count;
				var plannedCard = new PlannedUseCardData
				{
					id = slotId + 1,
					playerId = id,
					teamId = teamId,
					cardId = card.template.id,
					point = slots[slotId].MakeClone(),
					slotId = slotId
				};
				_plannedUseCards.Add(plannedCard.id, plannedCard);
			}

			// The first phase starts with the battle, so its bonus counts from the start.
			_battlePhase = simulation.time.battlePhase;
			ChargeBonusMana();
		}

		public int id { get; private set; }
		public TeamId teamId { get; private set; }
		public string userId { get; private set; }
		public string userName { get; private set; }

		public Dictionary<string, Card> unitCards { get; private set; }
		public Dictionary<string, Card> spellCards { get; private set; }

		public int mana { get; private set; }
		public int lastManaChargeTime { get; private set; }

		public bool isDisposed { get; private set; }

		private Dictionary<string, Card> CreateCards(List<string> cardIds)
		{
			var cards = new Dictionary<string, Card>();
			foreach (var cardId in cardIds)
			{
				cards.Add(cardId, new Card(_simulation.staticGameData.cardTemplates[cardId]));
			}
			return cards;
		}

		private Entity castle
		{
			get { return _simulation.entityManager.entities.Values.First(e => e.entityType == EntityType.Player && e.playerId == id); }
		}

		public void ProcessTick()
		{
			var tick = _simulation.time.tick;
			if (_simulation.time.battlePhase != _battlePhase)
			{
				_battlePhase = _simulation.time.battlePhase;
				ChargeBonusMana();
				if (_battlePhase == BattlePhase.Battle)
					SpawnPlannedUnits();
			}

			// One point for every full charge period, never past the limit.
			var rules = _simulation.battlePhaseRules;
			if (rules != null && rules.manaChargeTicks > 0 && mana < rules.manaLimit && lastManaChargeTime + rules.manaChargeTicks <= tick)
			{
				mana++;
				lastManaChargeTime = tick;
			}

			foreach (var card in spellCards.Values)
			{
				if (card.cooldown > 0)
					card.cooldown--;
			}
		}

		/// <summary>
		/// On entering a phase: its bonus is added, and mana above its limit falls to the limit.
		/// </summary>
		private void ChargeBonusMana()
		{
			var rules = _simulation.battlePhaseRules;
			if (rules != null && (rules.bonusMana != 0 || mana > rules.manaLimit))
			{
				mana = System.Math.Min(mana + rules.bonusMana, rules.manaLimit);
				lastManaChargeTime = _simulation.time.tick;
			}
		}

		private void SpawnPlannedUnits()
		{
			var entity = castle;
			foreach (var plannedCard in _plannedUseCards.Values.OrderBy(c => c.id))
			{
				_simulation.ApplyAction(entity, unitCards[plannedCard.cardId].template.actionTemplate, plannedCard.point);
			}
			_plannedUseCards.Clear();
		}

		/// <summary>
		/// Casts a spell card at a cell. A card the player does not hold, one that is not ready, or
		/// one whose type the phase does not allow is refused.
		/// </summary>
		public void AddPlannedSpellCard(string cardId, CellPoint pos)
		{
			Card card;
			var rules = _simulation.battlePhaseRules;
			if (rules == null || !spellCards.TryGetValue(cardId, out card) || !card.readyToUse || !rules.allowedCards.Contains(card.template.type))
				return;

			foreach (var spellCard in spellCards.Values)
			{
				spellCard.cooldown = spellCard.template.cooldown;
			}

			_simulation.ApplyAction(castle, card.template.actionTemplate, pos);

			_simulation.eventMessenger.Raise(new SpellCardUsedEvent
			{
				playerId = id,
				teamId = teamId,
				cardId = cardId,
				point = pos.MakeClone(),
				tick = _simulation.time.tick
			});
		}

		/// <summary>
		/// Moves a planned unit to another of the player's slots during planning; a unit already in
		/// that slot takes the moved one's place.
		/// </summary>
		public void MovePlannedUnitCard(int plannedCardId, int slotId)
		{
			PlannedUseCardData plannedCard;
			var rules = _simulation.battlePhaseRules;
			var slots = _simulation.slots.slotsByPlayers[id];
			if (rules == null || !rules.planning || !_plannedUseCards.TryGetValue(plannedCardId, out plannedCard) || slotId < 0 || slotId >= slots.Count)
				return;

			var otherCard = _plannedUseCards.Values.FirstOrDefault(c => c.slotId == slotId);
			if (otherCard != null)
			{
				otherCard.slotId = plannedCard.slotId;
				otherCard.point = slots[otherCard.slotId].MakeClone();
			}
			plannedCard.slotId = slotId;
			plannedCard.point = slots[slotId].MakeClone();

			_simulation.eventMessenger.Raise(new PlannedUnitMovedEvent
			{
				playerId = id,
				plannedCardId = plannedCardId,
				slotId = slotId,
				tick = _simulation.time.tick
			});
		}

		public PlayerData GetData()
		{
			return new PlayerData
			{
				id = id,
				userId = userId,
				userName = userName,
				teamId = teamId,
				unitCards = unitCards.Values.Select(c => c.GetData()).ToList(),
				spellCards = spellCards.Values.Select(c => c.GetData()).ToList(),
				plannedUseCards = _plannedUseCards.Values.Select(c => c.MakeClone()).ToList(),
				mana = mana,
				lastManaChargeTime = lastManaChargeTime
			};
		}

		public void Dispose()
		{
			if (isDisposed)
				return;

			isDisposed = true;
			foreach (var card in unitCards.Values.Concat(spellCards.Values))
			{
				card.Dispose();
			}
			unitCards.Clear();
			spellCards.Clear();
			_plannedUseCards.Clear();
			_simulation = null;
		}
	}
}
