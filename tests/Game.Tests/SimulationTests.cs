/*
 * Exercises the battle simulation through the BattleSetup harness. The harness is built with a
 * team size and, optionally, a player type. Start returns the simulation, RunTo advances it to a
 * tick, and Send delivers a command, by default from player 1. Every emitted game event collects
 * in setup.events. Each test reads outcomes both from those events and from the simulation's own
 * state, such as phase, players, units and walls.
 */
using System.Linq;
using Framework.GameCore;
using Framework.GameCore.Data;
using Framework.GameCore.Data.Events;
using Framework.Photon.Data.Battle;
using Games.TR.Data;
using Games.TR.Data.Commands;
using Games.TR.Data.Events;
using Games.TR.Data.Static.Entities;
using Games.TR.Sim.Entities;
using Xunit;

namespace Game.Tests
{
    public class SimulationTests
    {
        /// <summary>
        /// The tests treat this tick as the point where planning has ended: at RunTo(101) the phase
        /// is already Battle, so commands meant for the battle are sent at 102 or later.
        /// </summary>
        private const int BattleStartTick = 101;
        /// <summary>
        /// Running one tick past this, to 702, is expected to leave an all-AI battle finished.
        /// </summary>
        private const int OverTimeTick = 701;

        [Theory]
        [InlineData(1)]
        [InlineData(2)]
        [InlineData(3)]
        public void BattleOfAiPlayersRunsToOneResult(int teamSize)
        {
            var setup = new BattleSetup(teamSize);
            var sim = setup.Start();

            // Start emits exactly one BattleStartedGameEvent whose payload holds the initial
            // player and entity data.
            var started = (GameData)setup.events.OfType<BattleStartedGameEvent>().Single().gameData;
            Assert.Equal(teamSize * 2, started.players.Count);
            // There are always two more entities than players; for teamSize 3 that is 6 players
            // and 8 entities.
            Assert.Equal(teamSize * 2 + 2, started.entities.Count);
            Assert.All(started.players.Values, p => Assert.Equal(BattleSetup.unitDeck.Count, p.plannedUseCards.Count));

            setup.RunTo(BattleStartTick);
            Assert.Equal(BattlePhase.Battle, sim.time.battlePhase);
            // Each player has six units on the field once battle starts, so teamSize 2 gives 4 × 6
            // = 24 units.
            Assert.Equal(teamSize * 2 * 6, sim.entityManager.units.Count);

            setup.RunTo(OverTimeTick + 1);
            Assert.Equal(GameState.Finished, sim.state);
            var result = (BattleResult)setup.events.OfType<BattleFinishedGameEvent>().Single().battleResult;
            Assert.NotEqual(BattleResult.EndReason.Unknown, result.reason);
            Assert.Equal(new[] { TeamId.TeamA, TeamId.TeamB }, result.teamScores.Keys.OrderBy(t => t));
            // Player ids start at 1 and fill team A first; for teamSize 2, team A is [1, 2] and
            // team B is [3, 4].
            Assert.Equal(Enumerable.Range(1, teamSize), result.teams[TeamId.TeamA]);
            Assert.Equal(Enumerable.Range(teamSize + 1, teamSize), result.teams[TeamId.TeamB]);
            var scoreA = result.teamScores[TeamId.TeamA];
            var scoreB = result.teamScores[TeamId.TeamB];
            // The higher score wins and a tie yields TeamId.Unknown; for example, scores 1200 and
            // 900 give TeamA.
            Assert.Equal(scoreA == scoreB ? TeamId.Unknown : (scoreA > scoreB ? TeamId.TeamA : TeamId.TeamB), result.winnerTeam);
        }

        [Fact]
        public void SpellCardIsCastInBattleAndRefusedOnCooldownOrInPlanning()
        {
            // One team member per side, of PlayerType.Player, so player 1 acts only through the
            // commands sent here.
            var setup = new BattleSetup(1, PlayerType.Player);
            var sim = setup.Start();
            var target = new CellPoint(12, 20);

            // Sent during planning, the cast must be refused, so no SpellCardUsedEvent for player
            // 1 may appear.
            setup.Send(new UseSpellCardCommand { card = "Fireball_0", pos = target });
            Assert.DoesNotContain(setup.events.OfType<SpellCardUsedEvent>(), e => e.playerId == 1);

            setup.RunTo(BattleStartTick + 1);
            setup.Send(new UseSpellCardCommand { card = "Fireball_0", pos = target });
            var used = setup.events.OfType<SpellCardUsedEvent>().Single(e => e.playerId == 1);
            Assert.Equal(target, used.point);
            // A Fireball cast adds a splash-hit action to the battle.
            Assert.Contains(setup.events.OfType<ActionAddedEvent>(), e => e.actionData is Games.TR.Data.Actions.SplashHitActionData);
            // After one cast, every spell card of the player sits at its full template cooldown,
            // not only the card used.
            Assert.All(sim.players[1].spellCards.Values, c => Assert.Equal(c.template.cooldown, c.cooldown));

            setup.Send(new UseSpellCardCommand { card = "Lightning_0", pos = target });
            // The Lightning cast is refused because of that shared cooldown, so the count of casts
            // stays at one.
            Assert.Single(setup.events.OfType<SpellCardUsedEvent>(), e => e.playerId == 1);
        }

        [Fact]
        public void PlannedUnitMovesOrSwapsDuringPlanningAndSpawnsInBattle()
        {
            var setup = new BattleSetup(1, PlayerType.Player);
            var sim = setup.Start();
            // Maps player 1's slot ids to cell positions; the asserts below compare planned points
            // against it.
            var slots = sim.slots.slotsByPlayers[1];
            setup.RunTo(5);

            // Moving card 2 into slot 10, which card 1 already holds, swaps them. Card 2 ends in
            // slot 10 and card 1 ends in slot 1, and each move emits its own event.
            setup.Send(new MovePlannedUnitCommand { plannedCardId = 1, slotId = 10 });
            setup.Send(new MovePlannedUnitCommand { plannedCardId = 2, slotId = 10 });
            var moves = setup.events.OfType<PlannedUnitMovedEvent>().ToList();
            Assert.Equal(new[] { 1, 2 }, moves.Select(m => m.plannedCardId));
            var planned = sim.players[1].GetData().plannedUseCards.ToDictionary(c => c.id);
            Assert.Equal(10, planned[2].slotId);
            Assert.Equal(slots[10], planned[2].point);
            Assert.Equal(1, planned[1].slotId);
            Assert.Equal(slots[1], planned[1].point);

            setup.RunTo(BattleStartTick);
            // After planning ends, a move is refused: the event count stays 2.
            setup.Send(new MovePlannedUnitCommand { plannedCardId = 3, slotId = 12 });
            Assert.Equal(2, setup.events.OfType<PlannedUnitMovedEvent>().Count());
            // Starting the battle consumes every planned card.
            Assert.Empty(sim.players[1].GetData().plannedUseCards);
            var archer = sim.entityManager.units.Values.Single(u => u.playerId == 1 && u.template.id == "Archer_0");
            // The spawned archer appears at slot 10, the slot set during planning.
            Assert.Equal(slots[10], archer.body.pos);
        }

        [Fact]
        public void SurrenderMakesTheOpponentWin()
        {
            // Two per team, so players 1–2 form team A and 3–4 team B.
            var setup = new BattleSetup(2, PlayerType.Player);
            var sim = setup.Start();
            setup.RunTo(20);

            // Player 3 belongs to team B, so its surrender hands the win to team A. The game
            // finishes at once, with no further RunTo.
            setup.Send(new SurrenderGameCommand(), 3);

            var result = (BattleResult)setup.events.OfType<BattleFinishedGameEvent>().Single().battleResult;
            Assert.Equal(TeamId.TeamA, result.winnerTeam);
            Assert.Equal(BattleResult.EndReason.PlayerSurrended, result.reason);
            Assert.Equal(GameState.Finished, sim.state);
        }

        [Fact]
        public void TimeoutIsWonByWallHitpoints()
        {
            var setup = new BattleSetup(1);
            // The battle phase is cut to 5 ticks; the rules must be changed before Start for this
            // to take effect.
            setup.rules.phases[BattlePhase.Battle].phaseTime = 5;
            var sim = setup.Start();
            sim.entityManager.walls.Values.Single(w => w.teamId == TeamId.TeamA).health.SetHealth(3000);

            setup.RunTo(BattleStartTick + 10);

            var result = (BattleResult)setup.events.OfType<BattleFinishedGameEvent>().Single().battleResult;
            Assert.Equal(BattleResult.EndReason.Timeout, result.reason);
            // Team B wins with team A's wall at 3000, so by the higher-score rule team B's wall
            // score exceeds 3000.
            Assert.Equal(TeamId.TeamB, result.winnerTeam);
            Assert.Equal(3000, result.teamScores[TeamId.TeamA]);
            // The result is stamped at 101 + 5 = 106, even though the run continues to 111.
            Assert.Equal(BattleStartTick + 5, result.tick);
        }

        [Fact]
        public void SplashSpellOnTheEnemyWallWinsByDomination()
        {
            var setup = new BattleSetup(1, PlayerType.Player);
            var sim = setup.Start();
            var wallB = sim.entityManager.walls.Values.Single(w => w.teamId == TeamId.TeamB);
            // At 500 health, one Lightning hit is enough to bring team B's wall to zero.
            wallB.health.SetHealth(500);
            setup.RunTo(BattleStartTick + 1);

            // The spell targets column 3 on the wall's own row.
            setup.Send(new UseSpellCardCommand { card = "Lightning_0", pos = new CellPoint(3, wallB.body.pos.z) });
            setup.RunTo(BattleStartTick + 20);

            var result = (BattleResult)setup.events.OfType<BattleFinishedGameEvent>().Single().battleResult;
            Assert.Equal(BattleResult.EndReason.Domination, result.reason);
            Assert.Equal(TeamId.TeamA, result.winnerTeam);
            // Domination ends the battle with the beaten team scoring 0.
            Assert.Equal(0, result.teamScores[TeamId.TeamB]);
        }

        [Fact]
        public void MoveEndsOnItsTargetCell()
        {
            var setup = new BattleSetup(1);
            var sim = setup.Start();
            setup.RunTo(5);
            var template = (UnitEntityTemplate)sim.staticGameData.entityTemplates["Footman_0"];
            // The unit is built straight from its template rather than spawned from a card.
            var unit = new UnitEntity(template, new CellPoint(5, 5), 1, TeamId.TeamA, sim);
            unit.Initialize();

            unit.movement.DoMove(new CellPoint(6, 5));
            // One step takes moveStepDuration ticks. After that span the unit stands on the target
            // cell and no action remains.
            setup.RunTo(5 + template.moveStepDuration);

            Assert.Equal(new CellPoint(6, 5), unit.body.pos);
            Assert.Null(unit.currentAction);
        }

        [Fact]
        public void ManaGetsThePhaseBonusAndChargesToTheLimit()
        {
            var setup = new BattleSetup(1, PlayerType.Player);
            var sim = setup.Start();
            // Mana starts at 5, reaches 6 by tick 20 and 10 by tick 101.
            Assert.Equal(5, sim.players[1].mana);

            setup.RunTo(20);
            Assert.Equal(6, sim.players[1].mana);

            setup.RunTo(BattleStartTick);
            Assert.Equal(10, sim.players[1].mana);
        }
    }
}
