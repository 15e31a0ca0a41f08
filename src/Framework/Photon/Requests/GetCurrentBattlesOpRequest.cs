using ProtoBuf;

namespace Framework.Photon.Requests
{
    /// <summary>
    /// Asks the lobby for the battles of this user that still run.
    /// </summary>
    [ProtoContract]
    public class GetCurrentBattlesOpRequest : ProtoOperationRequest
    {
        public GetCurrentBattlesOpRequest()
        {
            opCode = (int)OpCode.GetCurrentBattles;
        }

        public override ProtoOperationRequest MakeClone()
        {
            var clone = new GetCurrentBattlesOpRequest();
            CopyParametersTo(clone);
            return clone;
        }
    }
}
