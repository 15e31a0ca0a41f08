/*
 * Serializable base response that mirrors the request's opCode, roomId and requestId and adds
 * returnCode; MakeClone and CopyParametersTo follow the same copy pattern as requests.
 */
using ProtoBuf;

namespace Framework.Photon
{
    /// <summary>
    /// Base of every response; returnCode 0 is success.
    /// </summary>
    [ProtoContract]
    public class ProtoOperationResponse
    {
        [ProtoMember(1)] public int opCode;

        [ProtoMember(2)] public string roomId;

        [ProtoMember(3)] public int requestId;

        [ProtoMember(4)] public short returnCode;

        public virtual ProtoOperationResponse MakeClone()
        {
            var clone = new ProtoOperationResponse();
            CopyParametersTo(clone);
            return clone;
        }

        /// <summary>
        /// Overrides call this first, then copy their own fields onto the same target, which they
        /// cast to their own type.
        /// </summary>
        protected virtual void CopyParametersTo(ProtoOperationResponse target)
        {
            target.opCode = opCode;
            target.roomId = roomId;
            target.requestId = requestId;
            target.returnCode = returnCode;
        }

        public override string ToString()
        {
            return $"[{GetType().Name} opCode={opCode}, roomId={roomId}, requestId={requestId}, returnCode={returnCode}]";
        }
    }
}
