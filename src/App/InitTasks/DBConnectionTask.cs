/*
 * Init task that connects to the DB server with the configured URL and DB app id, with no serverOn
 * shortcut; the callback completes the task or shows a fatal window and fails it.
 */
using Framework.Common;
using ClientFramework.App;
using Framework.Common.Tasks;

namespace App.InitTasks
{
	public class DBConnectionTask:TaskBase
	{
		public DBConnectionTask()
		{
		}

		public override void Start()
		{
			base.Start();
			var dbMediator=TRApplication.instance.dbMediator;
			dbMediator.Connect(TRApplication.instance.settings.serverUrl,TRApplication.instance.settings.dbServerAppId,OnConnectionResult);
		}

		void OnConnectionResult(bool success)
		{
			if (success)
			{
				DebugUtils.Log("DB server connected");
				Complete();
			}
			else
			{
				ClientApplication.instance.ShowWaitWindow("Fatal error","DB server connection failed");
				DebugUtils.LogWarning("DB server connection failed");
				Fail();
			}
		}
	}
}
