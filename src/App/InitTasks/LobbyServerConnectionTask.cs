/*
 * Init task that connects the lobby mediator with the configured URL and lobby app id, or
 * completes at once when serverOn is false; a failed connection shows a fatal window and fails the
 * task.
 */
using Framework.Common;
using Framework.Photon;
using ClientFramework.App;
using Framework.Common.Tasks;

namespace App.InitTasks
{
	public class LobbyServerConnectionTask:TaskBase
	{
		public LobbyServerConnectionTask()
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
			var lobbyMediator=TRApplication.instance.lobbyMediator;
			lobbyMediator.Connect(TRApplication.instance.settings.serverUrl,TRApplication.instance.settings.lobbyServerAppId,OnConnectionResult);
		}

		void OnConnectionResult(bool success)
		{
			if (success)
			{
				DebugUtils.Log("Lobby server connected");
				Complete();
			}
			else
			{
				ClientApplication.instance.ShowWaitWindow("Fatal error","Lobby server connection failed");
				DebugUtils.LogWarning("Lobby server connection failed");
				Fail();
			}
		}
	}
}
