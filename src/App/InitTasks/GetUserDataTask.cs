/*
 * Init task that fetches the user's data from the DB mediator and hands it to appUser.InitUserData
 * before completing; a failed request fails the task, and a late callback after disposal is
 * ignored.
 */
using Framework.Common;
using Framework.Photon;
using Framework.Photon.Data.Users;
using Framework.Common.Tasks;

namespace App.InitTasks
{
	public class GetUserDataTask:TaskBase
	{
		public GetUserDataTask()
		{
		}

		public override void Start()
		{
			base.Start();
			TRApplication.instance.dbMediator.GetUserData(OnGetUserData);
		}

		void OnGetUserData(bool success,AppUserData userData)
		{
			if (isDisposed)
			{
				return;
			}
			if (!success)
			{
				Fail();
				return;
			}
			TRApplication.instance.appUser.InitUserData(userData);
			Complete();
		}
	}
}
