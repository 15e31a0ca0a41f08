/*
 * Carries the rewards a player receives after a battle as a protobuf event: resource amounts keyed
 * by name, an optional chest reward and a gold-chest flag. The constructor stamps the event type.
 * MakeClone builds a fresh instance, then CopyParametersTo copies the base fields before this
 * class's own. The copy shares no dictionary or reward object with the source.
 */
using App.Data.Rewards;
using Framework.Photon;
using System.Collections.Generic;
using ProtoBuf;


namespace App.Data.Events
{
    [ProtoContract]
    public class BattleRewardEvent: ProtoEvent
    {
        /// <summary>
        /// Tag numbers identify fields on the wire, so keep them unchanged when adding members.
        /// </summary>
        [ProtoMember(1)]
        public string battleId;
        [ProtoMember(2)]
        public Dictionary<string, int> resources;
        [ProtoMember(5)]
        public RewardData chestReward;
        [ProtoMember(6)]
        public bool isGoldChest;

        public BattleRewardEvent()
        {
            this.eventType = (int)EventType.BattleReward;
        }

        public override ProtoEvent MakeClone()
        {
            var targetEvent = new BattleRewardEvent();
            CopyParametersTo(targetEvent);
            return targetEvent;
        }

        protected override void CopyParametersTo(ProtoEvent targetEvent)
        {
            base.CopyParametersTo(targetEvent);
            var target = (BattleRewardEvent)targetEvent;
            target.battleId = battleId;

            // A null dictionary stays null in the copy; otherwise each entry is added to a new
            // dictionary.
            if (resources != null)
            {
                target.resources = new Dictionary<string, int>();
                foreach (KeyValuePair<string, int> kv in resources)
                {
                    target.resources.Add(kv.Key, kv.Value);
                }
            }
            if (chestReward != null)
                target.chestReward = chestReward.MakeClone();
            target.isGoldChest = isGoldChest;
        }

        public override string ToString()
        {
            // Resources print as an entry count, with 0 when the dictionary is null.
            return string.Format("[BattleRewardEvent eventType={0}, roomId={1}, battleId={2}, resources={3} chestReward={4} isGoldChest{5}]",
                eventType, roomId, battleId, 
                resources != null? resources.Count: 0,
                chestReward,
                isGoldChest);
        }
    }
}
