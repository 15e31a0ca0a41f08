/*
 * Constants and defaults shared by game code: the game type string, tick timing, card counts, a
 * lag allowance in ticks, default rules for each battle phase, and a helper that maps a team to
 * its opponent.
 */
using System;
using System.Collections.Generic;
using Framework.GameCore.Data;
using Framework.GameCore;
using Framework.Photon;
using Type = System.Type;

namespace Games.TR.Data
{
	public class MagicNumbers
	{
		public const string gameType = "tr";
		public const int ticksPerSecond = 10;
		/// <summary>
		/// At 10 ticks per second, one tick lasts 0.1 seconds.
		/// </summary>
		public const float tickDuration = (1.0f / 10);
		public const int unitCardDeckSize = 4;
		public const int spellCardDeckSize = 4;
		public const int cardsInHand = 4;
		public const float visLagSeconds = 1.00f;
		/// <summary>
		/// 1.00 seconds at 10 ticks per second gives (int)10.0f = 10 ticks; the cast truncates, so
		/// a fractional product is rounded down.
		/// </summary>
		public const int visLagTicks = (int)(visLagSeconds * ticksPerSecond);

		/// <summary>
		/// This single static instance is shared and mutable; BattleRules.MakeClone gives a copy
		/// whose phases can be changed without affecting it.
		/// </summary>
		public static BattleRules defaultBattleRules = new BattleRules
		{
			mapId = "classic",
			playersPerTeam = 3,
			wallHealth = 4000,
			phases = new Dictionary<BattlePhase, BattlePhaseRules>
			{
				{
					BattlePhase.BonusUnit,
					new BattlePhaseRules
					{
						phaseTime = 1,
						planning = true,
						fogOfWar = true,
						manaChargeTicks = 20,
						manaLimit = 10,
						bonusMana = 5,
						allowedCards = new List<CardType>
						{
							CardType.Unit,
						},
					}
				},
				{
					BattlePhase.Planning,
					new BattlePhaseRules
					{
						phaseTime = 100,
						fogOfWar = true,
						planning = true,
						manaChargeTicks = 20,
						manaLimit = 10,
						bonusMana = 0,
						allowedCards = new List<CardType>
						{
							CardType.Unit,
						},
					}
				},
				{
					BattlePhase.Battle,
					new BattlePhaseRules
					{
						phaseTime = 600,
						fogOfWar = false,
						planning = false,
						manaChargeTicks = 20,
						manaLimit = 10,
						bonusMana = 0,
						allowedCards = new List<CardType>
						{
							CardType.Spell,
						},
					}
				},
			}
		};

		public static TeamId GetOpponentTeamId(TeamId teamId)
		{
			// Any value other than TeamA, not only TeamB, yields TeamA.
			return (teamId == TeamId.TeamA ? TeamId.TeamB : TeamId.TeamA);
		}
	}
}
