/*
 * Init task with two chained steps: connect to the social model, then request the user's social
 * data and store a clone of it on appUser before completing. A failure at either step shows a
 * restart window and fails the task.
 */
using Framework.Common;
using Framework.Photon.Data.Users;
using Framework.Common.Tasks;
using ClientFramework.App;

namespace App.InitTasks
{
	public class InitSocialModelTask:TaskBase
	{
		public InitSocialModelTask()
		{
		}

		public override void Start()
		{
			base.Start();
			TRApplication.instance.socialModel.Connect(OnConnect,OnConnectionFailed);
		}

		void OnConnect()
		{
			TRApplication.instance.socialModel.RequestAppUserData(OnGetUserSocialData,OnConnectionFailed);
		}

		void OnGetUserSocialData(UserSocialData userSocialData)
		{
			TRApplication.instance.appUser.InitSocialData(userSocialData.MakeClone());
			Complete();
		}

		void OnConnectionFailed()
		{
			ClientApplication.instance.ShowWaitWindow("Social platform connection error","Please restart app");
			Fail();
		}
	}
}
