/*
 * Checks serialization round trips through ProtobufUtils. Concrete events and commands are
 * serialized and then read back as their base types, ProtoEvent and ProtoOperationRequest, and the
 * casts show that the concrete subtype is recovered along with its fields. The same path is
 * applied to the game data inside a battle-started event and to loaded map files. The constructor
 * registers the framework, app and game bindings, which these round trips depend on.
 */
using System.Linq;
using Framework.Common;
using Framework.GameCore.Data;
using Framework.GameCore.Data.Events;
using Framework.Photon;
using Games.TR.Data;
using Games.TR.Data.Commands;
using Games.TR.Data.Events;
using Games.TR.Data.Static;
using Xunit;

namespace Game.Tests
{
    public class ProtobufTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so the three Bind calls run before every
        /// test.
        /// </summary>
        public ProtobufTests()
        {
            Framework.Photon.ProtobufBindings.Bind();
            App.ProtobufBindings.Bind();
            Games.TR.ProtobufBindings.Bind();
        }

        [Fact]
        public void GameEventRoundTripsThroughItsBase()
        {
            var e = new SpellCardUsedEvent { playerId = 2, teamId = TeamId.TeamB, cardId = "Heal_0", point = new CellPoint(3, 4), tick = 150, roomId = "b1", timestamp = 77 };

            // Reading back as ProtoEvent must yield the concrete SpellCardUsedEvent; otherwise the
            // cast throws.
            var back = (SpellCardUsedEvent)ProtobufUtils.DeserializeObject<ProtoEvent>(ProtobufUtils.SerializeObject(e));

            // eventType is never set above, so its value comes from the event type itself and
            // survives the round trip.
            Assert.Equal((int)GameEventType.SpellCardUsed, back.eventType);
            Assert.Equal("b1", back.roomId);
            Assert.Equal(77, back.timestamp);
            Assert.Equal(new CellPoint(3, 4), back.point);
            Assert.Equal(TeamId.TeamB, back.teamId);
        }

        [Fact]
        public void BattleStartedEventCarriesTheGameData()
        {
            // Start runs the setup's simulation; exactly one BattleStartedGameEvent must be among
            // the events collected by the setup.
            var setup = new BattleSetup(1);
            var sim = setup.Start();
            var e = setup.events.OfType<BattleStartedGameEvent>().Single();

            var back = (BattleStartedGameEvent)ProtobufUtils.DeserializeObject<ProtoEvent>(ProtobufUtils.SerializeObject(e));

            // gameData comes back as a base type and must cast to GameData.
            var data = (GameData)back.gameData;
            Assert.Equal(2, data.players.Count);
            // Players are keyed by id 1 and 2; player 1 must keep four planned cards.
            Assert.Equal(4, data.players[1].plannedUseCards.Count);
            // Player 2's spell card templates must match BattleSetup.spellDeck in order.
            Assert.Equal(BattleSetup.spellDeck, data.players[2].spellCards.Select(c => c.cardTemplate));
            Assert.Equal(3, data.rules.phases.Count);
            Assert.Equal(4, data.entities.Count);
        }

        [Fact]
        public void CommandRoundTripsThroughItsBase()
        {
            var command = new UseSpellCardCommand { card = "Fireball_0", pos = new CellPoint(7, 8), playerId = 3, roomId = "b1", requestId = 5 };

            var back = (UseSpellCardCommand)ProtobufUtils.DeserializeObject<ProtoOperationRequest>(ProtobufUtils.SerializeObject(command));

            Assert.Equal(3, back.playerId);
            Assert.Equal("Fireball_0", back.card);
            Assert.Equal(new CellPoint(7, 8), back.pos);
            Assert.Equal(5, back.requestId);
            // type was not set on the command, so it comes from the command class and must survive
            // as the UseSpellCard byte.
            Assert.Equal((byte)GameCommandType.UseSpellCard, back.type);
        }

        [Fact]
        public void MapFileHoldsWhatTheBattleNeeds()
        {
            foreach (var mapId in new[] { "classic", "test02" })
            {
                // Each named map is loaded through MapGenerator and checked the same way.
                var map = App.MapGenerator.LoadMap(mapId);

                Assert.Equal(mapId, map.id);
                // There is one cell entry for each of the width × length grid positions, and every
                // one is ground.
                Assert.Equal(map.width * map.length, map.cells.Length);
                Assert.All(map.cells, c => Assert.Equal(CellType.Ground, c.type));
                // P1's territory holds the corner (0, 0), and P2's holds the opposite corner
                // (width - 1, length - 1).
                Assert.True(map.territories["P1"].IsInRect(new CellPoint(0, 0)));
                Assert.True(map.territories["P2"].IsInRect(new CellPoint(map.width - 1, map.length - 1)));
                // The keys are sorted so the comparison does not depend on dictionary order.
                Assert.Equal(new[] { "Player1", "Player1Observe", "Player2", "Player2Observe" }, map.cameraPoints.Keys.OrderBy(k => k));
                Assert.False(string.IsNullOrEmpty(map.board));
                Assert.False(string.IsNullOrEmpty(map.screen));
                // The map itself must survive a round trip, checked through its width.
                Assert.Equal(map.width, ProtobufUtils.DeserializeObject<MapData>(ProtobufUtils.SerializeObject(map)).width);
            }
        }
    }
}
