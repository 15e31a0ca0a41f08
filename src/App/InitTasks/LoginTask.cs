/*
 * Init task that logs in to the DB server with the social model's login data and the app version.
 * Success stores the returned auth data on the client application's user and completes; failure
 * logs an error, shows a window and fails. Callbacks after disposal are ignored.
 */
using Framework.Common;
using Framework.Photon.Data.Users;
using App.DB;
using ClientFramework.App;
using Framework.Common.Tasks;

namespace App.InitTasks
{
	public class LoginTask:TaskBase
	{
		public LoginTask()
		{
		}

		public override void Start()
		{
			base.Start();
			var loginData=TRApplication.instance.socialModel.GetUserLoginData();
			var db=TRApplication.instance.dbMediator;
			db.Login(loginData,AppSettings.appVersion,OnLoginResult);
		}

		void OnLoginResult(bool success,UserAuthData authData)
		{
			if (isDisposed)
			{
				return;
			}
			if (!success)
			{
				UnityEngine.Debug.LogError("Login failed");
				ClientApplication.instance.ShowWaitWindow("Error","Login failed");
				Fail();
				return;
			}
			UnityEngine.Debug.Log("Login complete "+authData);
			ClientApplication.instance.appUser.InitAuthData(authData);
			Complete();
		}
	}
}
