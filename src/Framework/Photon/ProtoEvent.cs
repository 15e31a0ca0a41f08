using Framework.Common;
using ProtoBuf;

namespace Framework.Photon
{
    /// <summary>
    /// Base of every event that a server sends; subtypes are registered by the ProtobufBindings.
    /// </summary>
    [ProtoContract]
    public class ProtoEvent : IEvent
    {
        [ProtoMember(1)] public int eventType { get; set; }

        [ProtoMember(2)] public string roomId;

        public virtual ProtoEvent MakeClone()
        {
            var clone = new ProtoEvent();
            CopyParametersTo(clone);
            return clone;
        }

        protected virtual void CopyParametersTo(ProtoEvent target)
        {
            target.eventType = eventType;
            target.roomId = roomId;
        }

        public override string ToString()
        {
            return "[" + GetType().Name + " eventType=" + eventType + " roomId=" + roomId + "]";
        }
    }
}
