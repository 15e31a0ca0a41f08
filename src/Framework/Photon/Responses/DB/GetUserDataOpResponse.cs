/*
 * Response carrying the user's stored data, which is deep-copied when the response is cloned.
 */
using Framework.Photon.Data.Users;
using ProtoBuf;

namespace Framework.Photon.Responses.DB
{
    [ProtoContract]
    public class GetUserDataOpResponse : ProtoOperationResponse
    {
        [ProtoMember(1)] public AppUserData userData;

        public override ProtoOperationResponse MakeClone()
        {
            var clone = new GetUserDataOpResponse();
            CopyParametersTo(clone);
            return clone;
        }

        protected override void CopyParametersTo(ProtoOperationResponse target)
        {
            // After the base fields, userData goes through its virtual MakeClone, so a subtype
            // that overrides it keeps its own fields; null stays null.
            base.CopyParametersTo(target);
            ((GetUserDataOpResponse)target).userData = userData != null ? userData.MakeClone() : null;
        }
    }
}
