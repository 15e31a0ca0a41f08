/*
 * Init task that asks the lobby for the current battles, completing immediately when serverOn is
 * false.
 */
using Framework.Common;
using Framework.Photon.Data.Battle;
using Framework.Common.Tasks;
using ClientFramework.Lobby;

namespace App.InitTasks
{
	public class GetCurrentBattlesTask:TaskBase
	{
		public GetCurrentBattlesTask()
		{
		}

		public override void Start()
		{
			base.Start();
			if (!TRApplication.instance.settings.serverOn)
			{
				Complete();
				return;
			}
			TRApplication.instance.lobbyMediator.GetCurrentBattles(OnGetCurrentBattles);
		}

		void OnGetCurrentBattles(bool success)
		{
			// A callback that arrives after disposal is ignored, so a disposed task is never
			// completed or failed.
			if (isDisposed)
			{
				return;
			}
			if (!success)
			{
				Fail();
				return;
			}
			DebugUtils.Log("GetCurrentBattles complete");
			Complete();
		}
	}
}
