/*
 * Serializable base request with the copy pattern its subtypes follow: MakeClone builds the right
 * type and CopyParametersTo fills it, each override calling base first.
 */
using ProtoBuf;

namespace Framework.Photon
{
    /// <summary>
    /// Base of every request to a server; the response carries the same requestId.
    /// </summary>
    [ProtoContract]
    public class ProtoOperationRequest
    {
        [ProtoMember(1)] public int opCode;

        [ProtoMember(2)] public string roomId;

        [ProtoMember(3)] public int requestId;

        /// <summary>
        /// Subtypes override this to construct their own type; a subtype that doesn't is cloned as
        /// a plain ProtoOperationRequest.
        /// </summary>
        public virtual ProtoOperationRequest MakeClone()
        {
            var clone = new ProtoOperationRequest();
            CopyParametersTo(clone);
            return clone;
        }

        protected virtual void CopyParametersTo(ProtoOperationRequest target)
        {
            target.opCode = opCode;
            target.roomId = roomId;
            target.requestId = requestId;
        }

        public override string ToString()
        {
            return $"[{GetType().Name} opCode={opCode}, roomId={roomId}, requestId={requestId}]";
        }
    }
}
