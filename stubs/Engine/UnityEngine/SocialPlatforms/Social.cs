// Stand-in for the Unity engine's Social API: Social.localUser of the active platform. No platform
// is active until one (such as GooglePlayGames.PlayGamesPlatform) activates itself; until then the
// local user cannot sign in.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        string id { get; }
        string userName { get; }
        bool authenticated { get; }

        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        private sealed class NoLocalUser : ILocalUser, ISocialPlatform
        {
            public string id { get { return string.Empty; } }
            public string userName { get { return string.Empty; } }
            public bool authenticated { get { return false; } }
            public ILocalUser localUser { get { return this; } }

            public void Authenticate(Action<bool> callback)
            {
                callback(false);
            }
        }

        private static readonly ISocialPlatform _none = new NoLocalUser();

        public static ISocialPlatform Active { get; set; }

        public static ILocalUser localUser
        {
            get { return (Active ?? _none).localUser; }
        }
    }
}
