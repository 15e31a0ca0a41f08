namespace App
{
    /// <summary>
    /// The states of the application's state machine, by their byte values.
    /// </summary>
    public enum ApplicationState : byte
    {
        Null = 0,
        Home = 1,
        Battle = 2,
        HeroRoster = 4
    }
}
