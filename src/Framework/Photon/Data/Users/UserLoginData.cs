using ProtoBuf;

namespace Framework.Photon.Data.Users
{
    /// <summary>
    /// What the social platform gives the DB server to log in with; a null authType is the plain
    /// login by user id.
    /// </summary>
    [ProtoContract]
    public class UserLoginData
    {
        [ProtoMember(1)] public string userId;

        [ProtoMember(2)] public string authType;
    }
}
