using ProtoBuf;

namespace Framework.GameCore.Data
{
    /// <summary>
    /// A snapshot of a whole battle, sent when it starts.
    /// </summary>
    [ProtoContract]
    public abstract class GameDataBase
    {
        public abstract GameDataBase MakeClone();

        protected abstract void CopyParametersTo(GameDataBase target);
    }
}
