/*
 * Battle-side server proxy. It sends join-room, leave-room and game-command operations and reports
 * each outcome through an optional callback. It also forwards every game event arriving on its
 * event messenger to the mediator. Initialize(mediator) is the entry point, since the
 * parameterless override refuses to run without a mediator.
 */
using ClientFramework.Server;
using Framework.Common;
using Framework.Common.Debugging;
using Framework.GameCore.Data;
using Framework.Photon.Requests;
using Framework.Photon.Responses;
using UnityEngine;

namespace ClientFramework.Battles
{
    public class BattleServerProxy:ServerProxy
    {
        private BattleMediator _battleMediator;

        public void Initialize(BattleMediator battleMediator)
        {
            _battleMediator = battleMediator;
            Initialize();
        }

        protected override bool Initialize()
        {
            // Without a mediator, base initialization is not attempted.
            if (_battleMediator == null) return false;
            if (!base.Initialize()) return false;

            // Listens to every event type; events that are not game events are dropped in
            // OnServerEvent.
            eventMessenger.AddAnyEventListener(OnServerEvent);

            return true;
        }

        private void OnServerEvent(IEvent e)
        {
            var gameEvent = e as GameEventBase;
            // Only GameEventBase instances are forwarded, and the mediator routes them by roomId.
            if(gameEvent == null) return;
            _battleMediator.OnGameEvent(gameEvent);
        }

        public void JoinBattle(string battleId, System.Action<bool, string> callback)
        {
            // The battle id is used as the room id.
            JoinRoomOpRequest request = new JoinRoomOpRequest
            {
                roomId = battleId
            };
            ServerOperation operation = new ServerOperation(request, (op) =>
            {
                // Reports false with the battle id when the operation failed or the response is
                // not a JoinRoomOpResponse, and true otherwise. A null callback is skipped.
                if (!op.success)
                {
                    if(callback != null) callback(false, battleId);
                    return;
                }
                JoinRoomOpResponse response = op.response as JoinRoomOpResponse;
                if (response == null)
                {
                    if (callback != null) callback(false, battleId);
                    return;
                }
                if (callback != null) callback(true, battleId);
            });
            AddServerOperation(operation);
        }

        public void LeaveBattle(string battleId, System.Action<bool, string> callback)
        {
            LeaveRoomOpRequest request = new LeaveRoomOpRequest()
            {
                roomId = battleId
            };
            ServerOperation operation = new ServerOperation(request, op =>
            {
                if (!op.success)
                {
                    if (callback != null) callback(false, battleId);
                    return;
                }
                // Same as joining, except success needs a LeaveRoomOpResponse.
                LeaveRoomOpResponse response = op.response as LeaveRoomOpResponse;
                if (response == null)
                {
                    if (callback != null) callback(false, battleId);
                    return;
                }
                if (callback != null) callback(true, battleId);
            });
            AddServerOperation(operation);
        }

        public void SendGameCommand(GameCommandBase command, System.Action<bool> callback)
        {
            // The command itself is the request, and any non-null response of any type counts as
            // success.
            ServerOperation operation = new ServerOperation(command, op =>
            {
                if (!op.success)
                {
                    if (callback != null) callback(false);
                    return;
                }
                var response = op.response;
                if (response == null)
                {
                    if (callback != null) callback(false);
                    return;
                }
                if (callback != null) callback(true);
            });
            AddServerOperation(operation);
        }

        public override void Dispose()
        {
            if(isDisposed) return;
            // Removes the listener added in Initialize and drops the mediator before base
            // disposal.
            eventMessenger.RemoveAnyEventListener(OnServerEvent);
            _battleMediator = null;
            base.Dispose();
        }
    }
}
