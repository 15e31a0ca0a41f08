/*
 * Plays battles through the running app as a user would. Each test builds an AppHost, clicks a
 * play button on the home screen, then drives input with clicks, PointerInput and EasyTouch while
 * it checks the visualization, the simulation and the events that StartBattle collects. The static
 * battle, vis and sim accessors look up the app's current battle on every read, so they follow a
 * new battle and fail once none is running. A test that needs other phase lengths opens ShortRules
 * before its AppHost, so the battle copies the shortened rules, and ShortRules is disposed after
 * the host.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ClientFramework.Battles;
using ClientFramework.UI.Screens;
using ClientFramework.UI.Windows.Default;
using Framework.Common;
using Framework.GameCore;
using Framework.GameCore.Data;
using Framework.GameCore.Data.Events;
using Games.TR.Data;
using Games.TR.Data.Events;
using Games.TR.Sim;
using GameVis.TR;
using GameVis.TR.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace Game.Tests
{
    public class BattleTests
    {
        /// <summary>
        /// Shorter phases in the default rules, which every battle copies, for as long as the
        /// test runs.
        /// </summary>
        internal sealed class ShortRules : IDisposable
        {
            /// <summary>
            /// The object that is current at construction is kept, and Dispose puts back that same
            /// object.
            /// </summary>
            private readonly BattleRules _saved = MagicNumbers.defaultBattleRules;

            public ShortRules(int planning, int battle)
            {
                // The clone is changed rather than the saved rules, so the saved object is still
                // intact when Dispose restores it.
                var rules = (BattleRules)_saved.MakeClone();
                rules.phases[BattlePhase.Planning].phaseTime = planning;
                rules.phases[BattlePhase.Battle].phaseTime = battle;
                MagicNumbers.defaultBattleRules = rules;
            }

            public void Dispose()
            {
                MagicNumbers.defaultBattleRules = _saved;
            }
        }

        internal static Battle battle
        {
            // This is null once the battle has gone back to the home screen, and the vis and sim
            // accessors then throw.
            get { return AppHost.app.battleMediator.currentBattle; }
        }

        internal static GameVisualization vis
        {
            get { return (GameVisualization)battle.visualization; }
        }

        private static GameSimulation sim
        {
            get { return (GameSimulation)battle.simulation; }
        }

        /// <summary>
        /// The listener is added after the click's own two frames, so events the simulation raised
        /// during those frames are not in the list.
        /// </summary>
        private static List<IEvent> StartBattle(AppHost host, string button = "PlayButtons/LocalBattleButton")
        {
            host.Click(AppHost.Screen(button));
            var events = new List<IEvent>();
            sim.eventMessenger.AddAnyEventListener(events.Add);
            // This waits for at most two seconds of real time for the visualization to reach
            // ProcessCommand.
            host.FramesUntil(() => vis.state == GameState.ProcessCommand, 2);
            return events;
        }

        /// <summary>
        /// What the board scene would hold: a collider over the board on layer 8.
        /// </summary>
        internal static void AddBoardCollider()
        {
            // The cube is 0.2 high and centred 0.1 below zero, so its top face lies at y = 0,
            // where screen rays aimed at cells can hit it.
            var board = GameObject.CreatePrimitive(PrimitiveType.Cube);
            board.layer = 8;
            board.transform.localScale = new Vector3(vis.mapData.width, 0.2f, vis.mapData.length);
            board.transform.position = new Vector3(0f, -0.1f, 0f);
        }

        internal static Vector2 ScreenPoint(CellPoint cell)
        {
            // The cell goes to world space and then to screen space; the conversion to Vector2
            // drops the depth.
            return Camera.main.WorldToScreenPoint(vis.PointToVector3(cell));
        }

        /// <summary>
        /// The six cases cover both maps with team sizes 1 to 3, and the two play buttons alternate
        /// between them.
        /// </summary>
        [Theory]
        [InlineData("classic", 1, "PlayButtons/LocalBattleButton")]
        [InlineData("classic", 2, "PlayButtons/TestBattleButton")]
        [InlineData("classic", 3, "PlayButtons/LocalBattleButton")]
        [InlineData("test02", 1, "PlayButtons/TestBattleButton")]
        [InlineData("test02", 2, "PlayButtons/LocalBattleButton")]
        [InlineData("test02", 3, "PlayButtons/TestBattleButton")]
        public void BattleScreenOpensWithEveryPlayersCastleWallsAndPlannedUnits(string map, int teamSize, string button)
        {
            using (var host = new AppHost())
            {
                // The map and team size are chosen on the home screen before the play button is
                // pressed.
                host.Click(AppHost.Screen("MapSelect/Maps/" + map));
                host.Click(AppHost.Screen("TeamSize/Panel/" + teamSize + "x" + teamSize));
                StartBattle(host, button);

                Assert.Same(vis.gameScreen, ScreenManager.instance.currentScreen);
                Assert.Equal(map, vis.mapData.id);
                Assert.Equal(teamSize * 2, vis.players.Count);
                Assert.Equal(AppHost.app.trAppUser.userId, vis.appPlayerController.player.userId);
                Assert.Equal(teamSize * 2, vis.entities.Values.OfType<GameVis.TR.Entities.PlayerEntity>().Count());
                // The number of walls stays 2 for every team size, while the number of player
                // entities grows with it.
                Assert.Equal(2, vis.entities.Values.OfType<GameVis.TR.Entities.WallEntity>().Count());
                Assert.All(vis.players.Values, p => Assert.Equal(4, p.plannedUseCards.Count));
                Assert.Equal("Team A", AppHost.Text(AppHost.app.canvasController, "AboveAll/PlayerA/Name"));
            }
        }

        [Fact]
        public void BattleRunsItsPhasesToTheResultWindowAndBackHome()
        {
            // ShortRules is opened first so the battle copies the short phases, and it is disposed
            // only after the host.
            using (new ShortRules(15, 25))
            using (var host = new AppHost())
            {
                var events = StartBattle(host);
                var cardButtons = vis.gameScreen.cardButtons;
                var phases = new List<BattlePhase>();
                var time = vis.time;
                // Each phase change is recorded in order; the check further down that the list
                // equals its distinct values means no phase was entered twice.
                time.onBattlePhaseChanged += () => phases.Add(time.battlePhase);

                host.FramesUntil(() => vis.time.battlePhase == BattlePhase.Battle, 4);
                Assert.Equal(vis.appPlayerController.player.spellCards.Values, cardButtons.Select(b => b.card));
                Assert.Contains(vis.entities.Values, e => e is GameVis.TR.Entities.UnitEntity);
                // A spell from a player other than the app player shows that the AI took part in
                // the battle.
                Assert.Contains(events, e => e is SpellCardUsedEvent && ((SpellCardUsedEvent)e).playerId != vis.appPlayerController.player.id);

                host.FramesUntil(() => AppHost.window is BattleResultWindow, 8);
                // Single also proves the battle finished exactly once.
                var result = (BattleResult)events.OfType<BattleFinishedGameEvent>().Single().battleResult;
                var window = AppHost.window;
                // The app player is on TeamA, as the surrender test also shows, so a TeamA win
                // reads "You win!", TeamB reads "You lose" and TeamId.Unknown reads "Draw".
                var expected = result.winnerTeam == TeamId.Unknown ? "Draw" : (result.winnerTeam == TeamId.TeamA ? "You win!" : "You lose");
                Assert.Equal(expected, AppHost.Text(window, "Result"));
                Assert.Equal(result.teamScores[TeamId.TeamB].ToString(), AppHost.Text(window, "TeamB/Score"));
                Assert.Contains(result.reason.ToString(), AppHost.Text(window, "EndReason"));
                Assert.Equal(phases.Distinct(), phases);

                // Pressing OK must both return to the home screen and clear the current battle; a
                // second battle is then started in the same host.
                host.Click(window.transform.Find("OkButton"));
                Assert.Same(AppHost.app.homeScreen, ScreenManager.instance.currentScreen);
                Assert.Null(battle);

                StartBattle(host);
                Assert.Same(vis.gameScreen, ScreenManager.instance.currentScreen);
            }
        }

        [Fact]
        public void SpellCardPressedAndTouchedOnTheBoardIsCast()
        {
            // The long battle phase keeps the battle running while the spell is aimed and cast.
            using (new ShortRules(15, 600))
            using (var host = new AppHost())
            {
                var events = StartBattle(host);
                AddBoardCollider();
                host.FramesUntil(() => vis.time.battlePhase == BattlePhase.Battle, 4);
                var me = vis.appPlayerController.player;
                // This is the first card whose action spawns an entity. The cast on the next line
                // throws if that entity is not an area.
                var button = vis.gameScreen.cardButtons.First(b => b.card.template.actionTemplate is Games.TR.Data.Static.Actions.SpawnActionTemplate);
                var area = (Games.TR.Data.Static.Entities.AreaEntityTemplate)vis.staticGameData.entityTemplates[((Games.TR.Data.Static.Actions.SpawnActionTemplate)button.card.template.actionTemplate).entityTemplate];
                // This is the board's middle cell; for example, a 10 by 12 map gives (5, 6).
                var target = new CellPoint(vis.mapData.width / 2, vis.mapData.length / 2);

                // The marker of an area spell lies flat on the board, facing up, as large as the area.
                Assert.True(PointerInput.PointerDown(button.gameObject));
                host.Frames(1);
                var quad = PlayerLoop.rootObjects.Select(r => r.transform.Find("Quad")).Single(q => q != null);
                // The quad's local -z must point to world up; the 3 is the number of decimal
                // places compared.
                Assert.Equal(1f, (quad.rotation * new Vector3(0, 0, -1)).y, 3);
                Assert.Equal(new Vector3(area.size, area.size, 1), quad.localScale);
                EasyTouch.TouchUp(ScreenPoint(target));
                host.FramesUntil(() => events.OfType<SpellCardUsedEvent>().Any(e => e.playerId == me.id), 2);

                var used = events.OfType<SpellCardUsedEvent>().First(e => e.playerId == me.id);
                Assert.Equal(button.card.template.id, used.cardId);
                Assert.Equal(target, used.point);
                // The simulation puts every spell card of the caster on cooldown, not only the one
                // that was used.
                Assert.All(sim.players[me.id].spellCards.Values, c => Assert.True(c.cooldown > 0));
                // The visualization's copy of the cards may lag behind the simulation, and one
                // more frame lets the button show its cooldown.
                host.FramesUntil(() => me.spellCards.Values.All(c => c.cooldown > 0), 1);
                host.Frames(1);
                Assert.True(button.transform.Find("Card/Cooldown").gameObject.activeSelf);
            }
        }

        [Fact]
        public void PlannedUnitTouchedAndDroppedOnAnotherSlotMoves()
        {
            using (var host = new AppHost())
            {
                var events = StartBattle(host);
                AddBoardCollider();
                var me = vis.appPlayerController.player;
                var slots = vis.slots.slotsByPlayers[me.id];
                var planned = me.plannedUseCards.Values.First();
                var from = slots[planned.data.slotId];
                // This is the lowest slot index that holds no planned card; First throws if every
                // slot is taken.
                var freeSlot = Enumerable.Range(0, slots.Count).First(s => me.plannedUseCards.Values.All(c => c.data.slotId != s));
                var container = vis.entityViewContainer;
                // The planned unit's views are found by name under the view container, and their
                // positions are kept to check that they move and come back.
                var unitViews = Enumerable.Range(0, container.childCount).Select(container.GetChild).Where(t => t.name == planned.gameObject.name + " View").ToList();
                var places = unitViews.Select(t => t.position).ToList();

                // Dragged over the free slot, then off the board, and dropped there: the move is
                // cancelled and the unit stands on its first slot again.
                var offBoard = new Vector2(-5000, -5000);
                EasyTouch.TouchDown(ScreenPoint(from));
                host.Frames(1);
                Input.mousePosition = ScreenPoint(slots[freeSlot]);
                host.Frames(1);
                // While the drag is over the free slot, the views already follow the pointer.
                Assert.NotEqual(places, unitViews.Select(t => t.position));
                Input.mousePosition = offBoard;
                host.Frames(1);
                // Off the board, the planned unit's object is hidden until the touch ends.
                Assert.False(planned.gameObject.activeSelf);
                EasyTouch.TouchUp(offBoard);
                host.Frames(2);
                Assert.Empty(events.OfType<PlannedUnitMovedEvent>());
                Assert.True(planned.gameObject.activeSelf);
                Assert.Equal(places, unitViews.Select(t => t.position));

                // The second drag ends on the free slot, so this time the move is sent.
                EasyTouch.TouchDown(ScreenPoint(from));
                host.Frames(1);
                EasyTouch.TouchUp(ScreenPoint(slots[freeSlot]));
                host.FramesUntil(() => planned.data.slotId == freeSlot, 2);

                var moved = events.OfType<PlannedUnitMovedEvent>().Single();
                Assert.Equal(planned.data.id, moved.plannedCardId);
                // The move reaches the simulation's data and not only the view.
                Assert.Equal(freeSlot, sim.players[me.id].GetData().plannedUseCards.Single(c => c.id == planned.data.id).slotId);
            }
        }

        [Fact]
        public void SurrenderEndsTheBattleWithTheOpponentAsWinner()
        {
            using (var host = new AppHost())
            {
                var events = StartBattle(host);
                host.Click(vis.gameScreen.menuButton.transform);
                var confirm = Assert.IsType<YesNoWindow>(AppHost.window);
                Assert.Equal("Surrender?", AppHost.Text(confirm, "Caption"));

                host.Click(confirm.transform.Find("YesButton"));

                // The result is read right after the click, because the finish event is raised
                // during the click's own frames; the window appears later.
                var result = (BattleResult)events.OfType<BattleFinishedGameEvent>().Single().battleResult;
                // The user on TeamA surrendered, so TeamB wins.
                Assert.Equal(TeamId.TeamB, result.winnerTeam);
                Assert.Equal(BattleResult.EndReason.PlayerSurrended, result.reason);
                host.FramesUntil(() => AppHost.window is BattleResultWindow, 3);
                Assert.Equal("You lose", AppHost.Text(AppHost.window, "Result"));
            }
        }

        [Fact]
        public void PauseStopsTheSimulationClockUntilResume()
        {
            using (var host = new AppHost())
            {
                StartBattle(host);
                PlayerLoop.SetPause(true);
                var tick = sim.time.tick;
                // Real time passes during the pause, so an unchanged tick shows the simulation
                // clock stopped, not merely that no frames ran.
                System.Threading.Thread.Sleep(400);
                host.Frames(2);
                Assert.Equal(tick, sim.time.tick);

                PlayerLoop.SetPause(false);
                // After resuming, more than two ticks must pass within two seconds.
                host.FramesUntil(() => sim.time.tick > tick + 2, 2);
            }
        }
    }
}
