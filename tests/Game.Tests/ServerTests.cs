/*
 * Runs the whole app against locally started servers and checks what the client shows against
 * server-side state. Each test starts ServerHost, builds an AppHost wired to it, runs frames until
 * a screen appears and stops the servers in finally, even when an assertion throws. Battles start
 * from home-screen play buttons, and the server room is found by matching battle ids, so tests can
 * read the server simulation, its events and its players. Further tests cover PvP matching with AI
 * players, resuming a battle through a shared prefs file, rewards, persistence of deck, upgrade
 * and chest changes after a reload, and recovery after the servers go down.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using App.Home;
using ClientFramework.Battles;
using ClientFramework.UI.Screens;
using Framework.Common;
using Framework.GameCore;
using Framework.GameCore.Data;
using Framework.GameCore.Data.Events;
using Games.TR.Data;
using Games.TR.Data.Events;
using GameVis.TR.UI;
using Servers;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace Game.Tests
{
    public class ServerTests
    {
        /// <summary>
        /// The program in server mode with the stand-in servers, started to the home screen.
        /// </summary>
        private static void Run(Action<AppHost, ServerHost> body)
        {
            var servers = ServerHost.Start(new App.AppSettings());
            try
            {
                using (var host = new AppHost(servers: servers))
                {
                    // The body starts only once the first screen is showing.
                    host.FramesUntil(() => ScreenManager.instance.currentScreen != null, 2);
                    body(host, servers);
                }
            }
            finally
            {
                servers.Stop();
            }
        }

        /// <summary>
        /// Waits until both a battle and its visualization in ProcessCommand state exist. The
        /// client must run a RemoteGameSimulation, and exactly one server room must carry this
        /// battle's id.
        /// </summary>
        private static BattleServerApp.Room StartBattle(AppHost host, ServerHost servers, string button)
        {
            host.Click(AppHost.Screen("PlayButtons/" + button));
            host.FramesUntil(() => BattleTests.battle != null && BattleTests.vis.state == GameState.ProcessCommand, 6);
            Assert.IsType<RemoteGameSimulation>(BattleTests.battle.simulation);
            return servers.battle.rooms.Single(r => r.lobbyData.battleId == BattleTests.battle.id);
        }

        /// <summary>
        /// The menu button opens a confirmation window; Yes surrenders, and the wait ends once the
        /// BattleResultWindow is shown.
        /// </summary>
        private static void Surrender(AppHost host)
        {
            host.Click(BattleTests.vis.gameScreen.menuButton.transform);
            host.Click(AppHost.window.transform.Find("YesButton"));
            host.FramesUntil(() => AppHost.window is BattleResultWindow, 4);
        }

        [Fact]
        public void StartUpConnectsTheThreeServersAndShowsTheUsersData()
        {
            Run((host, servers) =>
            {
                var app = AppHost.app;
                Assert.Same(app.homeScreen, ScreenManager.instance.currentScreen);
                Assert.True(app.lobbyMediator.isReady);
                Assert.True(app.battleMediator.server.isConnected);
                Assert.Equal("100", AppHost.Text(app.homeScreen, "Gold/Amount"));
                Assert.Equal(4, app.trAppUser.unitDeck.Count);
                // The user starts with no battle lobbies of their own.
                Assert.Empty(app.lobbyMediator.lobbyInfoCollection.GetUserBattleLobbies());
            });
        }

        [Fact]
        public void PveBattleRunsOnTheServerAndTakesTheClientsCommands()
        {
            using (new BattleTests.ShortRules(40, 600))
            Run((host, servers) =>
            {
                var room = StartBattle(host, servers, "PveBattleButton");
                var events = new List<IEvent>();
                // Records every event raised by the server simulation, so the client's commands
                // can be checked on the server side.
                room.simulation.eventMessenger.AddAnyEventListener(events.Add);
                BattleTests.AddBoardCollider();
                var me = BattleTests.vis.appPlayerController.player;
                var slots = BattleTests.vis.slots.slotsByPlayers[me.id];
                var planned = me.plannedUseCards.Values.First();
                // This is the first slot index not used by any of the player's planned cards.
                var freeSlot = Enumerable.Range(0, slots.Count).First(s => me.plannedUseCards.Values.All(c => c.data.slotId != s));

                // A touch down on the planned card's slot, one frame, then a touch up on the free
                // slot moves the card.
                EasyTouch.TouchDown(BattleTests.ScreenPoint(slots[planned.data.slotId]));
                host.Frames(1);
                EasyTouch.TouchUp(BattleTests.ScreenPoint(slots[freeSlot]));
                host.FramesUntil(() => planned.data.slotId == freeSlot, 2);
                // The server's copy of the player shows the new slot, so the move reached the
                // server.
                Assert.Equal(freeSlot, room.simulation.players[me.id].GetData().plannedUseCards.Single(c => c.id == planned.data.id).slotId);

                // Cards are played only once the battle phase has begun.
                host.FramesUntil(() => BattleTests.vis.time.battlePhase == BattlePhase.Battle, 6);
                // The first card button is pressed and then released over cell (5, 5); the wait
                // ends when the server raises this player's SpellCardUsedEvent.
                Assert.True(PointerInput.PointerDown(BattleTests.vis.gameScreen.cardButtons[0].gameObject));
                host.Frames(1);
                EasyTouch.TouchUp(BattleTests.ScreenPoint(new CellPoint(5, 5)));
                host.FramesUntil(() => events.OfType<SpellCardUsedEvent>().Any(e => e.playerId == me.id), 2);

                Surrender(host);
                // Exactly one finish event is expected, and its reason must be the surrender.
                var result = (BattleResult)events.OfType<BattleFinishedGameEvent>().Single().battleResult;
                Assert.Equal(BattleResult.EndReason.PlayerSurrended, result.reason);
                Assert.Equal("You lose", AppHost.Text(AppHost.window, "Result"));
                Assert.Contains("PlayerSurrended", AppHost.Text(AppHost.window, "EndReason"));
            });
        }

        [Fact]
        public void PvpPlayerIsMatchedWithAiPlayersWhenNobodyElseWaits()
        {
            Run((host, servers) =>
            {
                // A short matching time makes the lobby fill the match with AI players quickly.
                servers.lobby.matchSeconds = 0.2;
                host.Click(AppHost.Screen("TeamSize/Panel/2x2"));
                var room = StartBattle(host, servers, "PvpBattleButton");

                var players = room.lobbyData.battleDescription.players.Values.Cast<PlayerDescription>().ToList();
                // The 2x2 choice gives four players: the user first, three AI, and two on team B.
                Assert.Equal(4, players.Count);
                Assert.Equal(AppHost.app.trAppUser.userId, players[0].userId);
                Assert.Equal(3, players.Count(p => p.type == Framework.Photon.Data.Battle.PlayerType.AI));
                Assert.Equal(2, players.Count(p => p.teamId == TeamId.TeamB));

                Surrender(host);
                Assert.Equal("You lose", AppHost.Text(AppHost.window, "Result"));
            });
        }

        [Fact]
        public void RunningBattleIsResumedWhenTheAppStartsAgain()
        {
            var servers = ServerHost.Start(new App.AppSettings());
            try
            {
                BattleServerApp.Room room;
                // Both hosts share this prefs file, so the second host starts from what the first
                // one left.
                var prefsFile = System.IO.Path.GetTempFileName();
                using (var host = new AppHost(prefsFile: prefsFile, servers: servers))
                {
                    host.FramesUntil(() => ScreenManager.instance.currentScreen != null, 2);
                    room = StartBattle(host, servers, "PveBattleButton");
                    PlayerLoop.SetPause(true);
                    host.Frames(1);
                    PlayerLoop.SetPause(false);
                }

                // No button is clicked here; the second host must reach the running battle by
                // itself.
                using (var host = new AppHost(prefsFile: prefsFile, servers: servers))
                {
                    host.FramesUntil(() => BattleTests.battle != null && BattleTests.vis.state == GameState.ProcessCommand, 6);
                    host.Frames(10);

                    Assert.Equal(room.lobbyData.battleId, BattleTests.battle.id);
                    Assert.Same(BattleTests.vis.gameScreen, ScreenManager.instance.currentScreen);
                    // At least one room player must be connected again.
                    Assert.Contains(room.players, c => c.isConnected);
                }
                System.IO.File.Delete(prefsFile);
            }
            finally
            {
                servers.Stop();
            }
        }

        [Fact]
        public void BattleRewardAddsResourcesAndTheChestToTheUser()
        {
            Run((host, servers) =>
            {
                var user = AppHost.app.trAppUser;
                // The chest count is read before the battle so the change can be measured.
                var chests = user.chestCount;
                StartBattle(host, servers, "PveBattleButton");
                Surrender(host);

                // OK returns to the home screen; gold goes from the starting 100 to 110, and the
                // user has one chest fewer.
                host.Click(AppHost.window.transform.Find("OkButton"));

                Assert.Same(AppHost.app.homeScreen, ScreenManager.instance.currentScreen);
                Assert.Equal("110", AppHost.Text(AppHost.app.homeScreen, "Gold/Amount"));
                Assert.Equal("11", AppHost.Text(AppHost.app.homeScreen, "Gems/Amount"));
                Assert.Equal(chests - 1, user.chestCount);
            });
        }

        [Fact]
        public void DeckUpgradeAndChestsAreKeptByTheServer()
        {
            Run((host, servers) =>
            {
                var user = AppHost.app.trAppUser;
                host.Click(AppHost.Screen("Cards/Deck"));
                var screen = AppHost.app.cardDeckSetupScreen;
                var inventory = AppHost.Children<AppCardView>(screen.rectTransform.Find("Inventory"));
                var newCard = inventory[0].appCard.id;
                Assert.True(PointerInput.Drag(inventory[0].cardView.gameObject, AppHost.Children<AppCardView>(screen.rectTransform.Find("UnitDeck"))[0].gameObject));
                host.Frames(1);

                // The first card with at least 5 points; the checks below expect it at level 0 and
                // upgradable.
                var card = user.cards.GetItem(user.cards.GetKeys().First(id => user.cards.GetItem(id).expPoints >= 5));
                // The card may be in any container, so all three are searched for its view, which
                // is then clicked to open its info.
                host.Click(new[] { "Inventory", "UnitDeck", "SpellDeck" }.SelectMany(n => AppHost.Children<AppCardView>(screen.rectTransform.Find(n))).First(v => v.appCard == card).transform);

                // An upgrade the server refuses leaves the card as it was.
                var stored = servers.db.GetUser(user.userId).cards[card.id];
                var expPoints = stored.expPoints;
                // Zeroing the server's copy makes the server refuse; the client returns to
                // CardInfoWindow with the level unchanged, and the points are then restored.
                stored.expPoints = 0;
                host.Click(AppHost.window.transform.Find("Info/Buttons/UpgradeButton"));
                host.Click(AppHost.window.transform.Find("YesButton"));
                host.FramesUntil(() => AppHost.window is CardInfoWindow, 2);
                Assert.Equal(0, card.level);
                stored.expPoints = expPoints;

                host.Click(AppHost.window.transform.Find("Info/Buttons/UpgradeButton"));
                host.Click(AppHost.window.transform.Find("YesButton"));
                // The second attempt is accepted and the card reaches level 1.
                host.FramesUntil(() => card.level == 1, 2);
                // The first Escape closes the window and the second leaves the deck screen.
                host.Key(KeyCode.Escape);
                host.Key(KeyCode.Escape);
                host.FramesUntil(() => ScreenManager.instance.currentScreen == AppHost.app.homeScreen, 2);

                // Chests are zeroed on both client and server, with charging set to end 100
                // seconds after server time, converted to ticks; the charge button should then
                // bring the count to 5.
                user.chestCount = servers.db.GetUser(user.userId).chestCount = 0;
                user.chestChargeTime = new DateTime(AppHost.app.dbMediator.serverTime).AddSeconds(100).Ticks;
                host.Frames(1);
                host.Click(AppHost.Screen("Chests/ChargeButton"));
                host.FramesUntil(() => user.chestCount == 5, 2);

                // After Space, the user is loaded anew; a different user object shows that the
                // values below come from the server.
                host.Key(KeyCode.Space);
                host.FramesUntil(() => ScreenManager.instance.currentScreen != null && AppHost.app.trAppUser.unitDeck != null, 3);
                var again = AppHost.app.trAppUser;
                Assert.NotSame(user, again);
                Assert.Equal(newCard, again.unitDeck[0].id);
                Assert.Equal(1, again.cards.GetItem(card.id).level);
                Assert.Equal(5, again.chestCount);
            });
        }

        [Fact]
        public void LostConnectionRestartsTheAppUntilTheServersAreBack()
        {
            var servers = ServerHost.Start(new App.AppSettings());
            using (var host = new AppHost(servers: servers))
            {
                host.FramesUntil(() => ScreenManager.instance.currentScreen != null, 2);
                var first = AppHost.app;

                // With the servers stopped and detached from the host, the first app must compare
                // equal to null within five frames.
                servers.Stop();
                host.servers = null;
                host.Frames(5);
                Assert.True(first == null);

                // New servers bring the app back to the home screen; they are stopped when the
                // check ends.
                host.servers = ServerHost.Start(new App.AppSettings());
                host.FramesUntil(() => AppHost.app != null && ScreenManager.instance.currentScreen == AppHost.app.homeScreen, 3);
                host.servers.Stop();
            }
        }
    }
}
