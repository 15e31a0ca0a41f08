/*
 * Login request carrying the platform login data and the client's app version; the constructor
 * sets its opCode.
 */
using Framework.Photon.Data.Users;
using ProtoBuf;

namespace Framework.Photon.Requests.DB
{
    [ProtoContract]
    public class LoginOpRequest : ProtoOperationRequest
    {
        [ProtoMember(1)] public UserLoginData loginData;

        [ProtoMember(2)] public string appVersion;

        public LoginOpRequest()
        {
            opCode = (int)OpCode.Login;
        }

        public override ProtoOperationRequest MakeClone()
        {
            var clone = new LoginOpRequest();
            CopyParametersTo(clone);
            return clone;
        }

        protected override void CopyParametersTo(ProtoOperationRequest target)
        {
            base.CopyParametersTo(target);
            var request = (LoginOpRequest)target;
            // loginData is assigned by reference, so the clone and the original share one
            // UserLoginData object.
            request.loginData = loginData;
            request.appVersion = appVersion;
        }
    }
}
