// Stand-in for the machine that runs the game's servers: it starts the DB, lobby and battle
// applications in this process at the address and app ids of the client's settings, runs them
// once a frame (Update), and stops them, which disconnects their clients.
using App;
using ExitGames.Client.Photon;

namespace Servers
{
    public class ServerHost
    {
        private readonly AppSettings _settings;

        private ServerHost(AppSettings settings)
        {
            _settings = settings;
            db = new DBServerApp();
            battle = new BattleServerApp(db);
            lobby = new LobbyServerApp(battle);
        }

        public DBServerApp db { get; private set; }
        public LobbyServerApp lobby { get; private set; }
        public BattleServerApp battle { get; private set; }

        public static ServerHost Start(AppSettings settings)
        {
            Framework.Photon.ProtobufBindings.Bind();
            App.ProtobufBindings.Bind();
            Games.TR.ProtobufBindings.Bind();

            var host = new ServerHost(settings);
            LoopbackServer.Register(settings.serverUrl, settings.dbServerAppId, host.db);
            LoopbackServer.Register(settings.serverUrl, settings.lobbyServerAppId, host.lobby);
            LoopbackServer.Register(settings.serverUrl, settings.battleServerAppId, host.battle);
            return host;
        }

        public void Update()
        {
            lobby.Update();
            battle.Update();
        }

        public void Stop()
        {
            LoopbackServer.Unregister(_settings.serverUrl, _settings.dbServerAppId);
            LoopbackServer.Unregister(_settings.serverUrl, _settings.lobbyServerAppId);
            LoopbackServer.Unregister(_settings.serverUrl, _settings.battleServerAppId);
        }
    }
}
