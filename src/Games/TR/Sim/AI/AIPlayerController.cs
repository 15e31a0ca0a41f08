/*
 * Drives a computer player inside a GameSimulation, one call per tick. After a pause it picks a
 * random ready spell card and waits for that card's cooldown to reach zero. It then queues a
 * UseSpellCardCommand aimed at a free cell on its own half for unit cards, or at a random enemy
 * unit's position for hit spells.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Framework.Common;
using Framework.GameCore.Data;
using Games.TR.Core;
using Games.TR.Data;
using Games.TR.Data.Commands;
using Games.TR.Data.Static;
using Games.TR.Sim.Entities;

namespace Games.TR.Sim.AI {
	public class AIPlayerController {
		protected GameSimulation _gameSimulation;

		/// <summary>
		/// Ticks left before the controller acts again. It is set to 10 after a card is sent, or
		/// when no card is ready to choose.
		/// </summary>
		private int _cardUseCooldown;

		private Card _selectedCard;
		/// <summary>
		/// Phase in which _selectedCard was chosen; a change of phase forces a fresh choice.
		/// </summary>
		private BattlePhase _selectingBattlePhase;

		public AIPlayerController(int playerId, TeamId teamId, GameSimulation gameSimulation) {
			this.playerId = playerId;
			this.teamId = teamId;
			_gameSimulation = gameSimulation;
		}

		public int playerId { get; private set; }

		public TeamId teamId { get; private set; }
		public bool isDisposed { get; private set; }

		public void ProcessTick() {
			if (_cardUseCooldown > 0) {
				_cardUseCooldown--;
				return;
			}

			if (_gameSimulation.time.battlePhase != BattlePhase.Battle) {
				return;
			}

			if (_selectedCard == null || _selectingBattlePhase != _gameSimulation.time.battlePhase) {
				_selectedCard = ChooseCard();
				_selectingBattlePhase = _gameSimulation.time.battlePhase;
				if (_selectedCard == null) {
					//can't use cards at all
					_cardUseCooldown = 10;
					return;
				}
			}

			// The chosen card is kept across ticks until its cooldown reaches zero, and is then
			// used.
			if (_selectedCard.cooldown == 0) {
				SendUseCardCommand();
			}
		}

		private Card ChooseCard() {
			Player player = _gameSimulation.players[playerId];
			List<Card> readyCards = player.spellCards.Values
											   .Where(c => c.readyToUse)
											   .ToList();

			if (!readyCards.Any()) return null;

			return RandomUtils.RandomListElement(readyCards);
		}

		private void SendUseCardCommand() {
			CellPoint point = FindCardUsePlace(_selectedCard);
			if (point == null) {
				throw new Exception();
			}

			var cmd = new UseSpellCardCommand() { playerId = playerId, card = _selectedCard.template.id, pos = point };
			cmd.roomId = _gameSimulation.battleId;
			_gameSimulation.AddGameCommand(cmd, null);
			// Clearing the selection makes the controller pick a new card once the 10-tick pause
			// ends.
			_cardUseCooldown = 10;
			_selectedCard = null;
		}

		private CellPoint FindCardUsePlace(Card card) {
			if (card.template.type == CardType.Unit) {
				return FindUnitCardPlace();
			}
			else if (card.template.type == CardType.HitSpell) {
				return FindHitSpellCardPlace();
			}

			// Only Unit and HitSpell cards have a placement rule; any other card type throws.
			throw new Exception(card.template.ToString());
		}

		private CellPoint FindHitSpellCardPlace() {
			var enemyUnits = _gameSimulation.entityManager.units.Values.Where(unit => !unit.isDisposed &&  unit.teamId != teamId).ToList();
			if (!enemyUnits.Any()) {
				return FindUnitCardPlace();
			}
			var enemy = RandomUtils.RandomListElement(enemyUnits);
			return enemy.body.pos.MakeClone();
		}

		private CellPoint FindBuffSpellCardPlace() {
			var friendlyUnits = _gameSimulation.entityManager.units.Values.Where(unit => !unit.isDisposed && unit.teamId == teamId).ToList();
			if (!friendlyUnits.Any()) {
				return FindUnitCardPlace();
			}

			var friendly = RandomUtils.RandomListElement(friendlyUnits);
			return friendly.body.pos.MakeClone();
		}

		private CellPoint FindUnitCardPlace() {
			CellPoint point = null;
			int cooldown = 0;
			do {
				// V1 (calculate random position and check if cell is free)
				int middle = (int)Math.Ceiling(_gameSimulation.mapData.length * 0.5f) - 1;
				if (teamId == TeamId.TeamA) {
					point = new CellPoint(RandomUtils.SharedRandom.Next(_gameSimulation.mapData.width),
										  RandomUtils.SharedRandom.Next(middle - 1) + 1);
				}
				else {
					point =
						new CellPoint(RandomUtils.SharedRandom.Next(_gameSimulation.mapData.width),
									  middle + RandomUtils.SharedRandom.Next(_gameSimulation.mapData.length - 1 - middle - 1));
				}

				// V2 (calculate random position and search nearest free cell)
				point = PathUtils.FindFreeCell(point, IsCellBlocked, 3);
				cooldown++;
				if (cooldown > 1000) {
					throw new Exception("infinite loop");
				}
			} while (point == null);

			return point;
		}

		/// <summary>
		/// Blocks cells on the middle row and on the opponent's half, cells off the board,
		/// non-ground cells and cells already holding a body. The middle row is blocked for both
		/// teams.
		/// </summary>
		bool IsCellBlocked(CellPoint point) {
			// side
			if (teamId == TeamId.TeamA) {
				if (point.z >= (int)Math.Ceiling(_gameSimulation.mapData.length * 0.5f) - 1) {
					return true;
				}
			}
			else {
				if (point.z <= (int)Math.Ceiling(_gameSimulation.mapData.length * 0.5f) - 1) {
					return true;
				}
			}

			// cell type
			BoardCell cell = _gameSimulation.board.GetCell(point);
			if (
				cell == null
				|| cell.data.type != CellType.Ground
				|| cell.bodies.Count > 0
			) {
				return true;
			}

			return false;
		}

		/// <summary>
		/// Drops the simulation reference, so ProcessTick must not be called afterwards; a second
		/// call to Dispose returns early.
		/// </summary>
		public virtual void Dispose() {
			if (isDisposed) {
				return;
			}

			isDisposed = true;

			_gameSimulation = null;
		}
	}
}
