/*
 * Protobuf request for SaveBattleHeroes that carries an ordered list of hero ids. The constructor
 * sets the op code. MakeClone relies on CopyParametersTo, which copies the base fields and then
 * the list into a new list, so the clone and the source can be edited independently.
 */
using System;
using System.Collections.Generic;
using Framework.Photon;
using ProtoBuf;


namespace App.Data.Requests
{
    [ProtoContract]
    public class SaveBattleHeroesOpRequest : ProtoOperationRequest
    {
        [ProtoMember(1)]
        public List<string> battleHeroes;

        public SaveBattleHeroesOpRequest(): base()
        {
            this.opCode = (int)OpCode.SaveBattleHeroes;
        }

        public override ProtoOperationRequest MakeClone()
        {
            var opRequest = new SaveBattleHeroesOpRequest();
            CopyParametersTo(opRequest);
            return opRequest;
        }

        protected override void CopyParametersTo (ProtoOperationRequest target)
        {
            base.CopyParametersTo(target);
            var request = (SaveBattleHeroesOpRequest)target;
            if (battleHeroes != null)
                request.battleHeroes = new List<string>(battleHeroes);
        }

        public override string ToString()
        {
            // The list prints comma-joined, e.g. the ids a and b as a,b; a null list prints as the
            // word null.
            return string.Format("[SaveBattleHeroesOpRequest opCode={0}, roomId={1}, requestId={2}, battleHeroes={3}]",
                opCode, roomId, requestId, battleHeroes != null? String.Join(",", battleHeroes.ToArray()): "null");
        }
    }
}
