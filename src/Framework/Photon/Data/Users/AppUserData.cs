using System.Collections.Generic;
using ProtoBuf;

namespace Framework.Photon.Data.Users
{
    /// <summary>
    /// A user's stored data: the user id and resource counters; games add their own by subtype.
    /// </summary>
    [ProtoContract]
    public class AppUserData
    {
        [ProtoMember(1)] public string id;

        [ProtoMember(2)] public Dictionary<string, int> resources;

        public virtual AppUserData MakeClone()
        {
            var clone = new AppUserData();
            CopyParametersTo(clone);
            return clone;
        }

        protected virtual void CopyParametersTo(AppUserData target)
        {
            target.id = id;
            target.resources = resources != null ? new Dictionary<string, int>(resources) : null;
        }
    }
}
