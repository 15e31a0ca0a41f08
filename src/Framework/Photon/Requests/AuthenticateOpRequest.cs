using Framework.Photon.Data.Users;
using ProtoBuf;

namespace Framework.Photon.Requests
{
    /// <summary>
    /// Tells a server who the client is, with the auth data that the DB server's login gave.
    /// </summary>
    [ProtoContract]
    public class AuthenticateOpRequest : ProtoOperationRequest
    {
        [ProtoMember(1)] public UserAuthData authData;

        public AuthenticateOpRequest()
        {
            opCode = (int)OpCode.Authenticate;
        }

        public override ProtoOperationRequest MakeClone()
        {
            var clone = new AuthenticateOpRequest();
            CopyParametersTo(clone);
            return clone;
        }

        protected override void CopyParametersTo(ProtoOperationRequest target)
        {
            base.CopyParametersTo(target);
            ((AuthenticateOpRequest)target).authData = authData != null ? authData.MakeClone() : null;
        }
    }
}
