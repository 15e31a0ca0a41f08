// Stand-in for the Google Play Games plug-in: no Google service is reached. Activate makes it the
// active social platform, whose local user signs in the test account PlayGamesPlatform.testAccount
// (or fails when it refuses, or there is none).
using System;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class TestAccount
    {
        public string id = "g0000001";
        public string userName = "Play Games Player";
        public bool acceptsSignIn = true;
    }

    public class PlayGamesPlatform : ISocialPlatform
    {
        private sealed class LocalUser : ILocalUser
        {
            private TestAccount _account;

            public string id { get { return _account != null ? _account.id : string.Empty; } }
            public string userName { get { return _account != null ? _account.userName : string.Empty; } }
            public bool authenticated { get { return _account != null; } }

            public void Authenticate(Action<bool> callback)
            {
                _account = testAccount != null && testAccount.acceptsSignIn ? testAccount : null;
                callback(authenticated);
            }
        }

        private readonly LocalUser _localUser = new LocalUser();

        public static TestAccount testAccount = new TestAccount();

        public static bool DebugLogEnabled { get; set; }

        public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();

        public ILocalUser localUser
        {
            get { return _localUser; }
        }

        public static PlayGamesPlatform Activate()
        {
            UnityEngine.Social.Active = Instance;
            return Instance;
        }
    }
}
