/*
 * Answers the GetCurrentBattles operation with a protobuf list of battle lobbies; the constructor
 * sets the op code, and MakeClone fills a new response through CopyParametersTo.
 */
using System.Collections.Generic;
using System.Linq;
using Framework.Photon.Data.Battle;
using ProtoBuf;

namespace Framework.Photon.Responses
{
    [ProtoContract]
    public class GetCurrentBattlesOpResponse : ProtoOperationResponse
    {
        [ProtoMember(1)] public List<BattleLobbyData> battles = new List<BattleLobbyData>();

        public GetCurrentBattlesOpResponse()
        {
            opCode = (int)OpCode.GetCurrentBattles;
        }

        public override ProtoOperationResponse MakeClone()
        {
            var clone = new GetCurrentBattlesOpResponse();
            CopyParametersTo(clone);
            return clone;
        }

        protected override void CopyParametersTo(ProtoOperationResponse target)
        {
            // The clone gets a new list of each lobby's MakeClone result, so adding to or removing
            // from either list leaves the other as it was.
            base.CopyParametersTo(target);
            ((GetCurrentBattlesOpResponse)target).battles = battles.Select(b => b.MakeClone()).ToList();
        }
    }
}
