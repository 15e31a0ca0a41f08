using Framework.Photon.Data.Battle;
using ProtoBuf;

namespace Framework.Photon.Requests
{
    /// <summary>
    /// Asks the lobby for a PvP battle of a game type; the answer, a JoinLobbyRoomOpResponse, comes
    /// once the player is matched.
    /// </summary>
    [ProtoContract]
    public class JoinLobbyRoomOpRequest : ProtoOperationRequest
    {
        [ProtoMember(1)] public string gameType;

        [ProtoMember(2)] public PlayerDescriptionBase playerDescription;

        public JoinLobbyRoomOpRequest()
        {
            opCode = (int)OpCode.JoinLobbyRoom;
        }

        public override ProtoOperationRequest MakeClone()
        {
            var clone = new JoinLobbyRoomOpRequest();
            CopyParametersTo(clone);
            return clone;
        }

        protected override void CopyParametersTo(ProtoOperationRequest target)
        {
            base.CopyParametersTo(target);
            var request = (JoinLobbyRoomOpRequest)target;
            request.gameType = gameType;
            request.playerDescription = playerDescription != null ? playerDescription.MakeClone() : null;
        }
    }
}
