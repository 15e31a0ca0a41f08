#if UNITY_DEBUG
#define LOG
#endif

#if DEVELOP
#define LOG
#endif

#if UNITY_EDITOR
#define LOG
#endif

using Framework.Common;
using Framework.Common.Collections;
using Framework.Photon.Data.Users;
using UnityEngine;


namespace ClientFramework.App
{
    public class AppUser
    {
        public bool isDisposed { get; private set; }

        public string userId
        {
            get { return this._authData != null ? _authData.userId : null; }
        }

        public UserSocialData socialData { get; protected set; }

        protected UserAuthData _authData;

        public ValueCollection resources { get; protected set; }

        public Repository repository { get; protected set; }

        public AppUser()
        {
            repository = new Repository();
            resources = new ValueCollection();
            resources.eventMessenger.AddListener(AppValueCollectionEvent.VALUE_SETTED, OnResourceChangedEvent);
        }

        public void InitAuthData(UserAuthData authData)
        {
            this._authData = authData;
        }

        public void InitSocialData(UserSocialData socialData)
        {
            this.socialData = socialData;
        }

        public virtual void InitUserData(AppUserData userData)
        {
            string info = string.Empty;
            if (userData.resources != null)
            {
                foreach (string key in userData.resources.Keys)
                {
                    info += " " + key + "=" + userData.resources[key];
                }
            }
            Debug.Log("InitUserData " + info);
            if (userData.resources != null)
            {
                resources.SetValues(userData.resources);
            }
        }


        public virtual AppUserData GetUserData()
        {
            AppUserData userData = new AppUserData
            {
                id = userId,
                resources = resources.GetAllValues(),
            };
            return userData;
        }


        public virtual UserAuthData GetAuthData()
        {
            return _authData.MakeClone();
        }


        private void OnResourceChangedEvent(IEvent @event)
        {
        }

        public virtual void Dispose()
        {
            if (isDisposed) return;

            isDisposed = true;

            resources.eventMessenger.RemoveListener(AppValueCollectionEvent.VALUE_SETTED, OnResourceChangedEvent);
            resources = null;

            repository.Dispose();
            repository = null;
        }
    }
}
