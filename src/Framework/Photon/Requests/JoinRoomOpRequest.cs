using ProtoBuf;

namespace Framework.Photon.Requests
{
    /// <summary>
    /// Joins the battle server's room of a battle; roomId is the battle id.
    /// </summary>
    [ProtoContract]
    public class JoinRoomOpRequest : ProtoOperationRequest
    {
        public JoinRoomOpRequest()
        {
            opCode = (int)OpCode.JoinRoom;
        }

        public override ProtoOperationRequest MakeClone()
        {
            var clone = new JoinRoomOpRequest();
            CopyParametersTo(clone);
            return clone;
        }
    }
}
