/*
 * Card reward that maps string keys to integer amounts, marked with RewardType.Card in its
 * constructor. MakeClone copies the map into a new dictionary, so entries can change
 * independently. ToString prints the pairs as key:value joined by commas, e.g. a:2,b:1.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using System.Linq;

namespace App.Data.Rewards
{
    [ProtoContract]
    public class CardRewardData: RewardData
    {
        [ProtoMember(1)]
        public Dictionary<string, int> cards;

        public CardRewardData()
        {
            this.type = RewardType.Card;
        }

        public override RewardData MakeClone()
        {
            var rewardData = new CardRewardData();
            if (cards != null)
                rewardData.cards = new Dictionary<string, int>(cards);
            return rewardData;
        }

        public override string ToString()
        {
            return string.Format("[CardRewardData cards={0}]",
                cards != null? String.Join(",", cards.Select(r => r.Key + ":" + r.Value).ToArray()): "null");
        }
    }
}
