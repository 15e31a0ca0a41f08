// Stand-in for the game's battle server application: a room for each battle, which runs the game's
// own Games.TR.Sim.GameSimulation every frame. A client joins and leaves a room by its battle id;
// on joining it gets the battle's state as a BattleStartedGameEvent, and from then on every game
// event of the room, with roomId and timestamp. Game commands go into the room's simulation. A
// finished battle ends its room and is reported to the DB server for the rewards.
using System;
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using Framework.Common;
using Framework.GameCore.Data;
using Framework.GameCore.Data.Events;
using Framework.Photon;
using Framework.Photon.Data.Battle;
using Framework.Photon.Requests;
using Framework.Photon.Responses;
using Games.TR.Data;
using Games.TR.Sim;

namespace Servers
{
    public class BattleServerApp : ServerApplication
    {
        public class Room
        {
            public readonly List<ServerConnection> players = new List<ServerConnection>();

            public Room(BattleLobbyData lobbyData)
            {
                this.lobbyData = lobbyData;
                var rules = (BattleRules)lobbyData.battleDescription.rules;
                simulation = new GameSimulation(lobbyData.battleId, FakeStaticData.FakeStaticGameData.CreateFakeData(), App.MapGenerator.LoadMap(rules.mapId));
                simulation.Initialize(lobbyData.battleDescription.MakeClone());
                simulation.eventMessenger.AddAnyEventListener(OnSimulationEvent);
                simulation.Start();
            }

            public BattleLobbyData lobbyData { get; private set; }
            public GameSimulation simulation { get; private set; }
            public BattleResult result { get; private set; }

            public GameEventBase Stamp(GameEventBase e)
            {
                var copy = (GameEventBase)e.MakeClone();
                copy.roomId = lobbyData.battleId;
                copy.timestamp = DateTime.Now.Ticks;
                return copy;
            }

            private void OnSimulationEvent(IEvent e)
            {
                var gameEvent = e as GameEventBase;
                if (gameEvent == null)
                    return;
                var stamped = Stamp(gameEvent);
                foreach (var player in players.ToList())
                    SendEvent(player, stamped);
                if (gameEvent is BattleFinishedGameEvent)
                    result = (BattleResult)((BattleFinishedGameEvent)gameEvent).battleResult;
            }
        }

        private readonly Dictionary<string, Room> _rooms = new Dictionary<string, Room>();
        private readonly DBServerApp _db;
        private int _nextBattle = 1;

        public BattleServerApp(DBServerApp db)
        {
            _db = db;
        }

        public IEnumerable<Room> rooms
        {
            get { return _rooms.Values; }
        }

        public Room CreateRoom(BattleDescriptionBase battleDescription)
        {
            var lobbyData = new BattleLobbyData { battleId = "battle" + _nextBattle++, gameType = battleDescription.gameType, battleDescription = battleDescription };
            var room = new Room(lobbyData);
            _rooms.Add(lobbyData.battleId, room);
            return room;
        }

        protected override ProtoOperationResponse Handle(ServerConnection connection, ProtoOperationRequest request)
        {
            Room room;
            if (UserOf(connection) == null || request.roomId == null || !_rooms.TryGetValue(request.roomId, out room))
                return Failure();

            if (request is JoinRoomOpRequest)
            {
                if (!room.players.Contains(connection))
                    room.players.Add(connection);
                Respond(connection, request, new JoinRoomOpResponse());
                SendEvent(connection, room.Stamp(new BattleStartedGameEvent { gameData = room.simulation.GetGameData() }));
                return null;
            }
            if (request is LeaveRoomOpRequest)
            {
                room.players.Remove(connection);
                return new LeaveRoomOpResponse();
            }
            var command = request as GameCommandBase;
            if (command != null)
            {
                room.simulation.AddGameCommand(command, null);
                return new ProtoOperationResponse();
            }
            return Failure();
        }

        public override void OnDisconnect(ServerConnection connection)
        {
            base.OnDisconnect(connection);
            foreach (var room in _rooms.Values)
                room.players.Remove(connection);
        }

        public override void Update()
        {
            foreach (var room in _rooms.Values.ToList())
            {
                room.simulation.Update();
                if (room.result == null)
                    continue;
                _rooms.Remove(room.lobbyData.battleId);
                _db.OnBattleFinished(room.lobbyData.battleId, room.result);
                room.simulation.Dispose();
            }
        }
    }
}
