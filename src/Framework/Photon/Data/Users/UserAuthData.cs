using ProtoBuf;

namespace Framework.Photon.Data.Users
{
    /// <summary>
    /// Who the DB server has let in, and by which kind of login.
    /// </summary>
    [ProtoContract]
    public class UserAuthData
    {
        [ProtoMember(1)] public string authType;

        [ProtoMember(2)] public string userId;

        public UserAuthData MakeClone()
        {
            return new UserAuthData { authType = authType, userId = userId };
        }

        public override string ToString()
        {
            return "[UserAuthData authType=" + authType + " userId=" + userId + "]";
        }
    }
}
