namespace Framework.Photon
{
    /// <summary>
    /// The operation codes: 1x the DB server's own, 2x the lobby's, 3x the battle server's, 5x the
    /// game's DB operations.
    /// </summary>
    public enum OpCode
    {
        Authenticate = 10,
        Login = 12,
        GetUserData = 13,

        JoinLobbyRoom = 21,
        CreateBattle = 22,
        GetCurrentBattles = 23,

        JoinRoom = 31,
        LeaveRoom = 32,
        GameCommand = 33,

        SaveBattleDeck = 51,
        SaveBattleHeroes = 52,
        UpgradeCard = 53,
        UpgradeHero = 54,
        RecoveryHero = 55,
        AddReward = 56,
        ChargeChests = 57,
        OpenChest = 58
    }
}
