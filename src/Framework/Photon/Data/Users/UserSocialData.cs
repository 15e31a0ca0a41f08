using ProtoBuf;

namespace Framework.Photon.Data.Users
{
    /// <summary>
    /// The user as the social platform knows them.
    /// </summary>
    [ProtoContract]
    public class UserSocialData
    {
        [ProtoMember(1)] public string userId;

        [ProtoMember(2)] public string firstName;

        [ProtoMember(3)] public string lastName;

        [ProtoMember(4)] public string nickName;

        [ProtoMember(5)] public string photoUrl;

        /// <summary>
        /// The nick name when there is one, else the first and last names.
        /// </summary>
        public string screenName
        {
            get { return !string.IsNullOrEmpty(nickName) ? nickName : ((firstName ?? string.Empty) + " " + (lastName ?? string.Empty)).Trim(); }
        }

        public UserSocialData MakeClone()
        {
            return new UserSocialData { userId = userId, firstName = firstName, lastName = lastName, nickName = nickName, photoUrl = photoUrl };
        }

        public override string ToString()
        {
            return "[UserSocialData userId=" + userId + " screenName=" + screenName + " photoUrl=" + photoUrl + "]";
        }
    }
}
