/*
 * Extends the framework's user data with unit and spell decks, owned cards and chest state.
 * MakeClone creates an empty instance and fills it through CopyParametersTo, which first lets the
 * base class copy its own fields and then copies this class's fields. ToString also prints the
 * base fields id and resources.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ProtoBuf;
using Framework.Photon.Data.Users;

namespace App.Data {
    [ProtoContract]
    public class TRAppUserData : AppUserData {
        /// <summary>
        /// ProtoMember numbers are the serialized field ids; tag 4 is not used here. Changing a
        /// number breaks the reading of existing data.
        /// </summary>
        [ProtoMember(1)] public List<string> unitDeck;
        [ProtoMember(2)] public List<string> spellDeck;
        [ProtoMember(3)] public Dictionary<string, AppCardData> cards;
        [ProtoMember(5)] public int chestCount;
        [ProtoMember(6)] public long chestChargeTime;

        public TRAppUserData() { }


        public override AppUserData MakeClone() {
            var target = new TRAppUserData();
            CopyParametersTo(target);
            return target;
        }

        protected override void CopyParametersTo(AppUserData target) {
            base.CopyParametersTo(target);
            // The cast throws if target is not a TRAppUserData.
            var casted = (TRAppUserData)target;

            // New lists and a new dictionary keep the clone's collections separate from the
            // source's. A null deck or card map throws here.
            casted.unitDeck = new List<string>(unitDeck);
            casted.spellDeck = new List<string>(spellDeck);
            casted.cards = new Dictionary<string, AppCardData>();
            foreach (var cardPair in cards) {
                casted.cards.Add(cardPair.Key, cardPair.Value.MakeClone());
            }
            casted.chestCount = chestCount;
            casted.chestChargeTime = chestChargeTime;
        }

        public override string ToString() {
            return string.Format(@"[TRAppUserData id={0} resources={1} battleDeck={2} battleDeck={3} cards={4} chestCount={5} chestChargeTime={6}]",
                new object[] {
                    id,
                    resources != null ? String.Join(",", resources.Select(r => r.Key + ":" + r.Value).ToArray()) : "null",
                    unitDeck != null ? String.Join(",", unitDeck.ToArray()) : "null",
                    spellDeck != null ? String.Join(",", spellDeck.ToArray()) : "null",
                    cards != null ? String.Join(",", cards.Select(c => c.Key + ":" + c.Value).ToArray()) : "null",
                    chestCount,
                    chestChargeTime
                });
        }
    }
}
