using System;

namespace App
{
    /// <summary>
    /// The client's settings. By default it plays offline with the fake social platform; the
    /// environment variables GAME_SERVER_ON ("true") and GAME_SOCIAL_PLATFORM ("fb", "gpg") switch
    /// them. All three servers are reached at serverUrl, on this machine.
    /// </summary>
    public class AppSettings
    {
        public const string appVersion = "1.0";

        public bool serverOn = string.Equals(Environment.GetEnvironmentVariable("GAME_SERVER_ON"), "true", StringComparison.OrdinalIgnoreCase);
        public string socialPlatform = Environment.GetEnvironmentVariable("GAME_SOCIAL_PLATFORM") ?? "fake";

        public string serverUrl = "localhost:5055";
        public string dbServerAppId = "DBServer";
        public string lobbyServerAppId = "LobbyServer";
        public string battleServerAppId = "BattleServer";
    }
}
