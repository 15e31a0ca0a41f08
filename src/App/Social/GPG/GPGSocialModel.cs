/*
 * Signs in through Google Play Games via Unity's Social API and exposes the local user's id and
 * name. Connect activates the Play Games platform, authenticates, and calls onFail when either the
 * callback flag or localUser.authenticated is false. The two data methods then read
 * UnityEngine.Social.localUser, so they depend on that sign-in.
 */
using System;
using ClientFramework.Social;
using Framework.Photon.Data.Users;
using GooglePlayGames;
using UnityEngine;

namespace App.Social.GPG
{
    class GPGSocialModel : SocialModelBase
    {
        public override void Connect(Action onConnectionComplete = null, Action onFail = null)
        {
            PlayGamesPlatform.DebugLogEnabled = true;
            // Activate makes Play Games the active Social platform, so the
            // UnityEngine.Social.localUser calls below go to it.
            PlayGamesPlatform.Activate();

            UnityEngine.Social.localUser.Authenticate((bool authenticated) =>
                                              {
                                                  if(!authenticated || !UnityEngine.Social.localUser.authenticated)
                                                  {
                                                      if(onFail != null)
                                                          onFail();
                                                      return;
                                                  }
                                                  if(onConnectionComplete != null)
                                                      onConnectionComplete();
                                              });
        }

        /// <summary>
        /// Calls only onFail when nobody is signed in. The user name is stored as firstName.
        /// onComplete is invoked without a null check, so callers must supply it.
        /// </summary>
        public override void RequestAppUserData(Action<UserSocialData> onComplete, Action onFail = null)
        {
            if(!UnityEngine.Social.localUser.authenticated)
            {
                if(onFail != null)
                    onFail();
                return;
            }
            UserSocialData data = new UserSocialData{userId = UnityEngine.Social.localUser.id, firstName = UnityEngine.Social.localUser.userName};
            onComplete(data);
        }

        /// <summary>
        /// Marks the login data with authType gpg.
        /// </summary>
        public override UserLoginData GetUserLoginData()
        {
            return new UserLoginData{userId = UnityEngine.Social.localUser.id, authType = "gpg"};
        }
    }
}
