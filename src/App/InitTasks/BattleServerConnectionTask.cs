/*
 * Init task that connects to the battle server. When settings.serverOn is false it completes at
 * once. Otherwise it subscribes to the server's connection-error and authenticated events and then
 * connects, completing on authentication or showing a fatal window and failing on error.
 */
using Framework.Common;
using Framework.Photon;
using Framework.Photon.Data.Battle;
using ClientFramework.App;
using Framework.Common.Tasks;

namespace App.InitTasks
{
	public class BattleServerConnectionTask:TaskBase
	{
		/// <summary>
		/// Set only after the listeners are added, so Dispose removes them only when Start got that
		/// far.
		/// </summary>
		bool _started;
		public BattleServerConnectionTask()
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
			var battleServer=TRApplication.instance.battleMediator.server;
			battleServer.eventMessenger.AddListener(20202,OnConnectionError);
			battleServer.eventMessenger.AddListener(20204,OnConnectionAuthenticated);
			battleServer.Connect(TRApplication.instance.settings.serverUrl,TRApplication.instance.settings.battleServerAppId,true);
			_started=true;
		}

		void OnConnectionError(IEvent @event)
		{
			ClientApplication.instance.ShowWaitWindow("Fatal error","Battle server connection failed");
			DebugUtils.LogWarning("Battle server connection failed");
			Fail();
		}

		void OnConnectionAuthenticated(IEvent @event)
		{
			DebugUtils.Log("Battle server connected");
			Complete();
		}

		public override void Dispose()
		{
			if (isDisposed)
			{
				return;
			}
			// The battle mediator is gone when the application is disposed before its tasks.
			if (_started && TRApplication.instance.battleMediator != null)
			{
				var battleServer=TRApplication.instance.battleMediator.server;
				battleServer.eventMessenger.RemoveListener(20202,OnConnectionError);
				battleServer.eventMessenger.RemoveListener(20204,OnConnectionAuthenticated);
			}
			base.Dispose();
		}
	}
}
