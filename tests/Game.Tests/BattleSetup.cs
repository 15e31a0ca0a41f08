/*
 * Builds and drives a GameSimulation directly, with no engine scene. The constructor binds the
 * protobuf types, seeds the shared random generator and fills a description of teamSize*2 players.
 * Start then creates the simulation, and RunTo and Send can only be used after Start, since both
 * read sim. Time moves only when RunTo sets _seconds; Send updates the simulation at the clock as
 * it stands. The assembly attribute runs the tests one at a time, because they share static state
 * such as RandomUtils.SharedRandom and MagicNumbers.defaultBattleRules.
 */
using System;
using System.Collections.Generic;
using FakeStaticData;
using Framework.Common;
using Framework.Photon.Data.Battle;
using Games.TR.Data;
using Games.TR.Data.Static;
using Games.TR.Sim;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// Builds a battle as TRGameCoordinator does: the fake static data, a map file from the
    /// Resources, and a description with TeamA listed first. The battle's clock is stepped by the
    /// test, one tick a step.
    /// </summary>
    public class BattleSetup
    {
        public static readonly List<string> unitDeck = new List<string> { "Footmans_0", "Archers_0", "Knight_0", "Skeletons_0" };
        public static readonly List<string> spellDeck = new List<string> { "Fireball_0", "Lightning_0", "Heal_0", "Poison_0" };

        /// <summary>
        /// The simulation's clock reads this field once Start has set sim.time.clock, so only RunTo
        /// moves battle time forward.
        /// </summary>
        private double _seconds;

        public BattleSetup(int teamSize, PlayerType firstPlayerType = PlayerType.AI, string mapId = "classic", int seed = 1)
        {
            Framework.Photon.ProtobufBindings.Bind();
            App.ProtobufBindings.Bind();
            Games.TR.ProtobufBindings.Bind();
            // Each setup replaces the shared generator, so a given seed gives the same random
            // draws from one test run to the next.
            RandomUtils.SharedRandom = new Random(seed);

            // The default rules are cloned so that setting the map and team size does not change
            // the static object that every other battle copies.
            var rules = (BattleRules)MagicNumbers.defaultBattleRules.MakeClone();
            rules.mapId = mapId;
            rules.playersPerTeam = teamSize;
            this.rules = rules;
            description = new BattleDescriptionBase
            {
                gameType = "tr",
                battleName = "Test battle",
                rules = rules,
                players = new Dictionary<string, PlayerDescriptionBase>()
            };
            // Index 0 is the user and every other index is an AI. For teamSize 2 this gives user
            // and ai1 on TeamA and ai2 and ai3 on TeamB, so TeamA comes first in the dictionary.
            for (int i = 0; i < teamSize * 2; i++)
            {
                var player = new PlayerDescription
                {
                    userId = i == 0 ? "user" : "ai" + i,
                    userName = i == 0 ? "User" : "AI Player",
                    type = i == 0 ? firstPlayerType : PlayerType.AI,
                    teamId = i < teamSize ? TeamId.TeamA : TeamId.TeamB,
                    mapId = mapId,
                    teamSize = teamSize,
                    unitCards = new List<string>(unitDeck),
                    spellCards = new List<string>(spellDeck)
                };
                description.players.Add(player.userId, player);
            }

            map = App.MapGenerator.LoadMap(mapId);
            events = new List<IEvent>();
        }

        public BattleRules rules { get; private set; }
        public BattleDescriptionBase description { get; private set; }
        public MapData map { get; private set; }
        public GameSimulation sim { get; private set; }
        public List<IEvent> events { get; private set; }

        /// <summary>
        /// Creates and starts the simulation; every event it raises is kept in events.
        /// </summary>
        public GameSimulation Start()
        {
            sim = new GameSimulation("battle1", FakeStaticGameData.CreateFakeData(), map);
            sim.Initialize(description);
            // The clock is replaced before Start, so the simulation never reads real time.
            sim.time.clock = () => _seconds;
            // The listener is added before Start, so events raised while the battle starts are
            // collected too.
            sim.eventMessenger.AddAnyEventListener(events.Add);
            sim.Start();
            return sim;
        }

        /// <summary>
        /// Lets the clock run on until the given tick, or until the battle has finished.
        /// </summary>
        public void RunTo(int tick)
        {
            // The loop also stops when the state leaves ProcessCommand, so asking for a tick after
            // the battle has ended returns instead of looping forever.
            while (sim.time.tick < tick && sim.state == Framework.GameCore.GameState.ProcessCommand)
            {
                // The clock is set halfway past the next tick. At tick 10, for example, it reads
                // 11.5 ticks' worth of seconds.
                _seconds = (sim.time.tick + 1.5) / MagicNumbers.ticksPerSecond;
                sim.Update();
            }
        }

        public void Send(Framework.GameCore.Data.GameCommandBase command, int playerId = 1)
        {
            // Player 1 is the default sender; the room id is taken from the battle so the command
            // matches this simulation.
            command.playerId = playerId;
            command.roomId = sim.battleId;
            sim.AddGameCommand(command, null);
            // The clock is not advanced here, so the command is handled at the current time.
            sim.Update();
        }
    }
}
