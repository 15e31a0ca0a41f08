/*
 * Connects to the Facebook SDK and reads the signed-in user's identity for the app's social layer.
 * Connect brings the SDK up if needed and then logs in with read permissions, reporting through
 * one of the two callbacks. Success is judged only by FB.IsLoggedIn, never by the login result
 * object. RequestAppUserData and GetUserLoginData both read AccessToken.CurrentAccessToken, so
 * they need a successful Connect first. Logout clears the login, so the next Connect on an
 * initialized SDK goes through the login call again.
 */
using System;
using Framework.Common;
using Framework.Photon.Data.Users;
using Facebook.Unity;
using UnityEngine;

namespace App.Social.FBook
{
    public class FBSocialModel : ClientFramework.Social.SocialModelBase
    {
        /// <summary>
        /// Each path has the same outcomes. A user who is already logged in gets
        /// onConnectionComplete at once; otherwise a login attempt follows and ends in either
        /// callback. Both callbacks are optional and are skipped when null.
        /// </summary>
        public override void Connect(Action onConnectionComplete = null, Action onFail = null)
        {
            // An SDK that is already initialized only needs the login.
            if(FB.IsInitialized)
            {
                if(FB.IsLoggedIn)
                {
                    if(onConnectionComplete != null)
                    {
                        onConnectionComplete();
                    }
                    
                }
                else
                {
                    // The result argument is not inspected. A cancelled or failed login leaves
                    // FB.IsLoggedIn false and so ends in onFail.
                    FB.LogInWithReadPermissions(null, (res) =>
                                                          {
                                                              if(FB.IsLoggedIn)
                                                              {
                                                                  if(onConnectionComplete != null)
                                                                  {
                                                                      onConnectionComplete();
                                                                  }
                                                              }
                                                              else
                                                              {
                                                                  if(onFail != null)
                                                                  {
                                                                      onFail();
                                                                  }
                                                              }
                                                          });
                }
                // Returning here keeps the SDK from being initialized a second time.
                return;
            }
            
            // FB.Init is asynchronous. The delegate runs once initialization finishes and then
            // repeats the same logged-in check and login attempt as the branch above.
            FB.Init(
                delegate
                    {
                        // A failed init ends here; the login is tried only on an initialized SDK.
                        if(FB.IsInitialized == false && onFail != null)
                        {
                            onFail();
                            return;
                        }
                        if(FB.IsLoggedIn)
                        {
                            if(onConnectionComplete != null)
                            {
                                onConnectionComplete();
                            }
                        }
                        else
                        {
                            FB.LogInWithReadPermissions(null, (res) =>
                                                                 {
                                                                     if(FB.IsLoggedIn)
                                                                     {
                                                                         if(onConnectionComplete != null)
                                                                         {
                                                                             onConnectionComplete();
                                                                         }
                                                                     }
                                                                     else
                                                                     {
                                                                         if(onFail != null)
                                                                         {
                                                                             onFail();
                                                                         }
                                                                     }
                                                                 }
                                                             );
                        }
                    }
                );
        }

        /// <summary>
        /// Asks the Graph API for the current user's id, names and picture. An error string in the
        /// result logs a warning, calls onFail and skips the parsing.
        /// </summary>
        public override void RequestAppUserData(Action<UserSocialData> onConnectionComplete, Action onFail = null)
        {
            FB.API("/me?fields=id,first_name,last_name,picture", HttpMethod.GET, delegate(IGraphResult fbResult)
                                                                       {
                                                                           if (!string.IsNullOrEmpty(fbResult.Error))
                                                                           {
                                                                               Debug.LogWarning("FB request fail: " + fbResult.Error);
                                                                               if(onFail != null)
                                                                                   onFail();
                                                                               return;
                                                                           }
                                                                           Debug.Log("FB response: " + fbResult.RawResult);
                var tData = fastJSON.JSON.Instance.Parse(fbResult.RawResult);
                var data = new JsonNode(tData);

                // The user id comes from the access token, not from the response. Missing names or
                // picture become empty strings, and the photo URL is read from the nested picture
                // object through the path picture/data/url.
                UserSocialData sData = new UserSocialData{userId = AccessToken.CurrentAccessToken.UserId, firstName = data.GetString("first_name", string.Empty),
                                                                      lastName = data.GetString("last_name", string.Empty), photoUrl = data.GetString("picture/data/url", string.Empty) };
                Debug.Log("FB user data: " +  sData);
                                                                           if(onConnectionComplete != null)
                                                                               onConnectionComplete(sData);
                                                                       }
                                   );
        }

        /// <summary>
        /// Packs the current token's user id and token string for the login. It dereferences
        /// CurrentAccessToken, so it needs a token to exist.
        /// </summary>
        public override UserLoginData GetUserLoginData()
        {
            FBUserLoginData data = new FBUserLoginData { userId = AccessToken.CurrentAccessToken.UserId, accessToken = AccessToken.CurrentAccessToken.TokenString };
            return data;
        }

        public void Logout()
        {
            FB.LogOut();
        }
    }
}
