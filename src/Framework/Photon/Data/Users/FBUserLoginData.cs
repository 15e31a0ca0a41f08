using ProtoBuf;

namespace Framework.Photon.Data.Users
{
    /// <summary>
    /// A Facebook login: the user id with the access token that proves it.
    /// </summary>
    [ProtoContract]
    public class FBUserLoginData : UserLoginData
    {
        [ProtoMember(1)] public string accessToken;

        public FBUserLoginData()
        {
            authType = "fb";
        }
    }
}
