using ProtoBuf;

namespace Framework.Photon.Requests
{
    /// <summary>
    /// Leaves the battle server's room of a battle; roomId is the battle id.
    /// </summary>
    [ProtoContract]
    public class LeaveRoomOpRequest : ProtoOperationRequest
    {
        public LeaveRoomOpRequest()
        {
            opCode = (int)OpCode.LeaveRoom;
        }

        public override ProtoOperationRequest MakeClone()
        {
            var clone = new LeaveRoomOpRequest();
            CopyParametersTo(clone);
            return clone;
        }
    }
}
