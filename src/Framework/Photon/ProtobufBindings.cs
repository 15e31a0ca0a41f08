/*
 * Registers the inheritance tree with protobuf-net so a message serialized as a base type such as
 * ProtoEvent or ProtoOperationRequest comes back as its concrete subtype. Bind must run before
 * such messages are written or read, and repeat calls do nothing.
 */
using Framework.GameCore.Data;
using Framework.GameCore.Data.Events;
using Framework.Photon.Data.Users;
using Framework.Photon.Requests;
using Framework.Photon.Requests.DB;
using Framework.Photon.Responses;
using Framework.Photon.Responses.DB;
using ProtoBuf.Meta;

namespace Framework.Photon
{
    /// <summary>
    /// Registers the framework's own subtypes with protobuf-net's default model. Its tags run from
    /// 1001, apart from App's 4001.. and the games' 5001..; they must never be renumbered.
    /// </summary>
    public static class ProtobufBindings
    {
        private static bool _isBinded;

        public static void Bind()
        {
            // The flag makes later calls return at once, so each registration happens only once.
            if (_isBinded)
            {
                return;
            }
            _isBinded = true;

            var model = RuntimeTypeModel.Default;

            // Subtype tags share the number space of the parent's own fields, which here go up to
            // 4, so they start at 1001; the same number can repeat under different parents, as
            // 1001 does.
            model[typeof(ProtoEvent)].AddSubType(1001, typeof(GameEventBase));
            // A nested level: GameEventBase is itself a subtype of ProtoEvent and has its own
            // subtypes.
            model[typeof(GameEventBase)].AddSubType(1001, typeof(BattleStartedGameEvent));
            model[typeof(GameEventBase)].AddSubType(1002, typeof(BattleFinishedGameEvent));

            model[typeof(ProtoOperationRequest)].AddSubType(1001, typeof(GameCommandBase));
            model[typeof(ProtoOperationRequest)].AddSubType(1002, typeof(LoginOpRequest));
            model[typeof(ProtoOperationRequest)].AddSubType(1003, typeof(GetUserDataOpRequest));
            model[typeof(ProtoOperationRequest)].AddSubType(1004, typeof(JoinRoomOpRequest));
            model[typeof(ProtoOperationRequest)].AddSubType(1005, typeof(LeaveRoomOpRequest));
            model[typeof(ProtoOperationRequest)].AddSubType(1006, typeof(AuthenticateOpRequest));
            model[typeof(ProtoOperationRequest)].AddSubType(1007, typeof(JoinLobbyRoomOpRequest));
            model[typeof(ProtoOperationRequest)].AddSubType(1008, typeof(CreateBattleOpRequest));
            model[typeof(ProtoOperationRequest)].AddSubType(1009, typeof(GetCurrentBattlesOpRequest));

            // A tag identifies the type on the wire, so changing one breaks reading messages
            // written with the old number.
            model[typeof(ProtoOperationResponse)].AddSubType(1001, typeof(LoginOpResponse));
            model[typeof(ProtoOperationResponse)].AddSubType(1002, typeof(GetUserDataOpResponse));
            model[typeof(ProtoOperationResponse)].AddSubType(1003, typeof(JoinRoomOpResponse));
            model[typeof(ProtoOperationResponse)].AddSubType(1004, typeof(LeaveRoomOpResponse));
            model[typeof(ProtoOperationResponse)].AddSubType(1005, typeof(JoinLobbyRoomOpResponse));
            model[typeof(ProtoOperationResponse)].AddSubType(1006, typeof(GetCurrentBattlesOpResponse));

            model[typeof(UserLoginData)].AddSubType(1001, typeof(FBUserLoginData));
        }
    }
}
