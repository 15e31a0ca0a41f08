/*
 * Protobuf request for SaveBattleDeck that sends two ordered id lists, one for unit cards and one
 * for spell cards. MakeClone makes a new request, and CopyParametersTo copies the base fields. It
 * then copies each non-null list into a new list, so later edits to one request's decks never show
 * up in the other.
 */
using System;
using System.Collections.Generic;
using Framework.Photon;
using ProtoBuf;


namespace App.Data.Requests
{
    [ProtoContract]
    public class SaveBattleDeckOpRequest : ProtoOperationRequest
    {
        [ProtoMember(1)]
        public List<string> unitDeck;
        [ProtoMember(2)]
        public List<string> spellDeck;

        public SaveBattleDeckOpRequest()
            : base()
        {
            this.opCode = (int)OpCode.SaveBattleDeck;
        }

        public override ProtoOperationRequest MakeClone()
        {
            var opRequest = new SaveBattleDeckOpRequest();
            CopyParametersTo(opRequest);
            return opRequest;
        }

        protected override void CopyParametersTo (ProtoOperationRequest target)
        {
            base.CopyParametersTo(target);
            var request = (SaveBattleDeckOpRequest)target;
            if (unitDeck != null)
                request.unitDeck = new List<string>(unitDeck);
            if (spellDeck != null)
                request.spellDeck = new List<string>(spellDeck);
        }

        public override string ToString()
        {
            // Each list is joined with commas, e.g. the ids a and b print as a,b; a missing list
            // prints as null.
            return string.Format("[SaveBattleDeckOpRequest opCode={0}, roomId={1}, requestId={2}, unitDeck={3}, spellDeck={4}]",
                opCode, roomId, requestId, unitDeck != null? String.Join(",", unitDeck.ToArray()): "null", spellDeck != null? String.Join(",", spellDeck.ToArray()): "null");
        }
    }
}
