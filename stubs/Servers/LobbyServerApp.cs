// Stand-in for the game's lobby server application: the running battles of a user, a PvE battle
// made from the client's own description, and PvP matching. A PvP player waits up to matchSeconds
// for other players of the same game type, map and team size; then the battle starts with them,
// and AI players take the places left.
using System;
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using Framework.Photon;
using Framework.Photon.Data.Battle;
using Framework.Photon.Requests;
using Framework.Photon.Responses;
using Games.TR.Data;

namespace Servers
{
    public class LobbyServerApp : ServerApplication
    {
        private class Waiting
        {
            public ServerConnection connection;
            public JoinLobbyRoomOpRequest request;
            public PlayerDescription player;
            public DateTime since;
        }

        private readonly BattleServerApp _battle;
        private readonly List<Waiting> _waiting = new List<Waiting>();

        public double matchSeconds = 3;

        public LobbyServerApp(BattleServerApp battle)
        {
            _battle = battle;
        }

        protected override ProtoOperationResponse Handle(ServerConnection connection, ProtoOperationRequest request)
        {
            var user = UserOf(connection);
            if (user == null)
                return Failure();

            if (request is GetCurrentBattlesOpRequest)
            {
                var response = new GetCurrentBattlesOpResponse();
                response.battles.AddRange(_battle.rooms.Where(r => r.lobbyData.battleDescription.players.ContainsKey(user)).Select(r => r.lobbyData.MakeClone()));
                return response;
            }

            var create = request as CreateBattleOpRequest;
            if (create != null && create.battleDescription.players.ContainsKey(user))
                return new JoinLobbyRoomOpResponse { battleLobbyData = _battle.CreateRoom(create.battleDescription).lobbyData.MakeClone() };

            var join = request as JoinLobbyRoomOpRequest;
            var player = join != null ? join.playerDescription as PlayerDescription : null;
            if (player != null && player.userId == user)
            {
                _waiting.RemoveAll(w => w.player.userId == user);
                _waiting.Add(new Waiting { connection = connection, request = join, player = player, since = DateTime.Now });
                return null;
            }
            return Failure();
        }

        public override void OnDisconnect(ServerConnection connection)
        {
            base.OnDisconnect(connection);
            _waiting.RemoveAll(w => w.connection == connection);
        }

        public override void Update()
        {
            foreach (var group in _waiting.GroupBy(w => w.request.gameType + "/" + w.player.mapId + "/" + w.player.teamSize).ToList())
            {
                var teamSize = Math.Max(1, group.First().player.teamSize);
                var players = group.Take(teamSize * 2).ToList();
                if (players.Count < teamSize * 2 && (DateTime.Now - players[0].since).TotalSeconds < matchSeconds)
                    continue;
                var lobbyData = _battle.CreateRoom(Describe(group.First().request.gameType, players, teamSize)).lobbyData;
                foreach (var waiting in players)
                {
                    _waiting.Remove(waiting);
                    Respond(waiting.connection, waiting.request, new JoinLobbyRoomOpResponse { battleLobbyData = lobbyData.MakeClone() });
                }
            }
        }

        /// <summary>
        /// The matched players take turns on the two teams, and AI players with the first player's
        /// decks fill each team to its size; TeamA is listed first, as the simulation needs.
        /// </summary>
        private static BattleDescriptionBase Describe(string gameType, List<Waiting> players, int teamSize)
        {
            var first = players[0].player;
            var rules = (BattleRules)MagicNumbers.defaultBattleRules.MakeClone();
            rules.mapId = first.mapId;
            rules.playersPerTeam = teamSize;
            var teams = new[] { new List<PlayerDescription>(), new List<PlayerDescription>() };
            for (int i = 0; i < players.Count; i++)
                teams[i % 2].Add((PlayerDescription)players[i].player.MakeClone());
            var ai = 1;
            for (int t = 0; t < 2; t++)
            {
                while (teams[t].Count < teamSize)
                {
                    teams[t].Add(new PlayerDescription
                    {
                        userId = "ai" + ai++,
                        userName = "AI Player",
                        type = PlayerType.AI,
                        mapId = first.mapId,
                        teamSize = teamSize,
                        unitCards = new List<string>(first.unitCards),
                        spellCards = new List<string>(first.spellCards)
                    });
                }
                foreach (var player in teams[t])
                    player.teamId = t == 0 ? TeamId.TeamA : TeamId.TeamB;
            }
            return new BattleDescriptionBase
            {
                gameType = gameType,
                battleName = "Pvp battle",
                rules = rules,
                players = teams[0].Concat(teams[1]).ToDictionary(p => p.userId, p => (PlayerDescriptionBase)p)
            };
        }
    }
}
