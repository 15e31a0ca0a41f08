/*
 * Carries the result of joining a lobby room as a protobuf message, adding lobby data as member 1
 * to the base response fields. MakeClone creates a fresh instance and lets CopyParametersTo fill
 * it, so the base fields are copied first and the lobby data is cloned only when it is present.
 */
using Framework.Photon.Data.Battle;
using ProtoBuf;

namespace Framework.Photon.Responses {
    [ProtoContract]
    public class JoinLobbyRoomOpResponse : ProtoOperationResponse {
        [ProtoMember(1)]
        public BattleLobbyData battleLobbyData;

        public JoinLobbyRoomOpResponse() {
            // Fixed code that marks this response type; every instance sets it, clones included.
            opCode = 21;
        }

        public override ProtoOperationResponse MakeClone() {
            var t = new JoinLobbyRoomOpResponse();
            CopyParametersTo(t);
            return t;
        }

        protected override void CopyParametersTo(ProtoOperationResponse target) {
            base.CopyParametersTo(target);

            var child = (JoinLobbyRoomOpResponse)target;
            if(battleLobbyData != null) {
                child.battleLobbyData = battleLobbyData.MakeClone();
            }
        }

        public override string ToString() {
            return $"[JoinLobbyRoomOpResponse opCode={opCode}, roomId={roomId}, requestId={requestId}, returnCode={returnCode}, battleLobbyData={battleLobbyData}]";
        }
    }
}
