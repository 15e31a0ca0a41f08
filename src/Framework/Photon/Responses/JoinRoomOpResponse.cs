/*
 * A JoinRoom response with no fields of its own: the constructor sets its op code, and MakeClone
 * copies only the base fields.
 */
using ProtoBuf;

namespace Framework.Photon.Responses
{
    [ProtoContract]
    public class JoinRoomOpResponse : ProtoOperationResponse
    {
        public JoinRoomOpResponse()
        {
            opCode = (int)OpCode.JoinRoom;
        }

        public override ProtoOperationResponse MakeClone()
        {
            var clone = new JoinRoomOpResponse();
            CopyParametersTo(clone);
            return clone;
        }
    }
}
