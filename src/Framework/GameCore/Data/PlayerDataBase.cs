/*
 * Serializable base for a player in a battle, holding the id and user identity that every subtype
 * shares.
 */
using ProtoBuf;

namespace Framework.GameCore.Data
{
    [ProtoContract]
    public abstract class PlayerDataBase
    {
        [ProtoMember(1)] public int id;

        [ProtoMember(2)] public string userId;

        [ProtoMember(3)] public string userName;

        public abstract PlayerDataBase MakeClone();

        /// <summary>
        /// Copies the three shared fields; strings are immutable, so sharing them is enough.
        /// </summary>
        protected virtual void CopyParametersTo(PlayerDataBase target)
        {
            target.id = id;
            target.userId = userId;
            target.userName = userName;
        }
    }
}
