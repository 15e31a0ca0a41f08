namespace Framework.GameCore.Data
{
    /// <summary>
    /// The templates of one game type, named by id.
    /// </summary>
    public abstract class StaticGameDataBase
    {
        public abstract string id { get; }

        public abstract StaticGameDataBase MakeClone();
    }
}
