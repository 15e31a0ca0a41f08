/*
 * A LeaveRoom response with no fields of its own: the constructor sets its op code, and MakeClone
 * copies only the base fields.
 */
using ProtoBuf;

namespace Framework.Photon.Responses
{
    [ProtoContract]
    public class LeaveRoomOpResponse : ProtoOperationResponse
    {
        public LeaveRoomOpResponse()
        {
            opCode = (int)OpCode.LeaveRoom;
        }

        public override ProtoOperationResponse MakeClone()
        {
            var clone = new LeaveRoomOpResponse();
            CopyParametersTo(clone);
            return clone;
        }
    }
}
