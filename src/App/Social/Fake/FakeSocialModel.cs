/*
 * Stands in for a social platform with a locally stored identity. Connect succeeds immediately and
 * never calls onFail, and RequestAppUserData returns data built from a persistent id.
 */
using System;
using Framework.Common;
using Framework.Photon.Data.Users;
using UnityEngine;

namespace App.Social.Fake
{
    public class FakeSocialModel : ClientFramework.Social.SocialModelBase
    {
        public override void Connect(Action onComplete = null, Action onFail = null)
        {
            if(onComplete != null)
                onComplete();
        }

        public override void RequestAppUserData(Action<UserSocialData> onComplete, Action onFail = null)
        {
            // The id is created once as fake plus a random number and saved to PlayerPrefs, so
            // later runs on the same device reuse it.
            string id = PlayerPrefs.GetString("fakeUserId");
            if(string.IsNullOrEmpty(id))
            {
                id = "fake" + RandomUtils.SharedRandom.Next(0, 65535);
                PlayerPrefs.SetString("fakeUserId", id);
                PlayerPrefs.Save();
            }
            UserSocialData data = new UserSocialData{userId = id, nickName = "User " + id, photoUrl = "https://photos.example/profile/placeholder.jpg"};
            if(onComplete != null)
                onComplete(data);
        }

        public override UserLoginData GetUserLoginData()
        {
            // Until RequestAppUserData has created an id, the login data carries the id "0".
            string id = PlayerPrefs.GetString("fakeUserId");
            if(string.IsNullOrEmpty(id))
                id = "0";
            return new UserLoginData{userId = id};
        }
    }
}
