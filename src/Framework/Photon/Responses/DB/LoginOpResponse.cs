/*
 * Carries the result of a login as a protobuf message. MakeClone makes a new response and fills it
 * through CopyParametersTo, which copies the base fields first and then this class's two members.
 */
using Framework.Photon.Data.Users;
using ProtoBuf;

namespace Framework.Photon.Responses.DB
{
    /// <summary>
    /// The login's answer: who is logged in, and the server's clock in DateTime ticks.
    /// </summary>
    [ProtoContract]
    public class LoginOpResponse : ProtoOperationResponse
    {
        [ProtoMember(1)] public UserAuthData authData;

        [ProtoMember(2)] public long timeStamp;

        public override ProtoOperationResponse MakeClone()
        {
            var clone = new LoginOpResponse();
            CopyParametersTo(clone);
            return clone;
        }

        protected override void CopyParametersTo(ProtoOperationResponse target)
        {
            base.CopyParametersTo(target);
            var response = (LoginOpResponse)target;
            // The clone gets authData.MakeClone() rather than the same reference; a null authData
            // stays null.
            response.authData = authData != null ? authData.MakeClone() : null;
            response.timeStamp = timeStamp;
        }
    }
}
