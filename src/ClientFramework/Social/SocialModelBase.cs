using System;
using Framework.Photon.Data.Users;

namespace ClientFramework.Social
{
    /// <summary>
    /// A social platform the user signs in with: it connects, tells who the user is, and gives
    /// the data the DB server logs in with.
    /// </summary>
    public abstract class SocialModelBase : PumpBehaviour
    {
        public abstract void Connect(Action onConnectionComplete = null, Action onFail = null);

        public abstract void RequestAppUserData(Action<UserSocialData> onComplete, Action onFail = null);

        public abstract UserLoginData GetUserLoginData();
    }
}
