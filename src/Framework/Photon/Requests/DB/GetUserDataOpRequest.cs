/*
 * Request that carries no fields of its own beyond the base header and the opCode its constructor
 * sets.
 */
using ProtoBuf;

namespace Framework.Photon.Requests.DB
{
    /// <summary>
    /// Asks for the logged-in user's data.
    /// </summary>
    [ProtoContract]
    public class GetUserDataOpRequest : ProtoOperationRequest
    {
        public GetUserDataOpRequest()
        {
            opCode = (int)OpCode.GetUserData;
        }

        /// <summary>
        /// Only the base fields exist, so the base CopyParametersTo is enough.
        /// </summary>
        public override ProtoOperationRequest MakeClone()
        {
            var clone = new GetUserDataOpRequest();
            CopyParametersTo(clone);
            return clone;
        }
    }
}
