/*
 * Reward that bundles other rewards in a list, marked RewardType.Composite in its constructor.
 * MakeClone deep-copies by calling each element's own MakeClone, so nested composites are copied
 * recursively and no reward object is shared. ToString joins each element's ToString with commas,
 * and prints null when the list is absent.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using System.Linq;

namespace App.Data.Rewards
{
    [ProtoContract]
    public class CompositeRewardData: RewardData
    {
        [ProtoMember(1)]
        public List<RewardData> rewards;

        public CompositeRewardData()
        {
            this.type = RewardType.Composite;
        }

        public override RewardData MakeClone()
        {
            var rewardData = new CompositeRewardData();
            if (rewards != null)
            {
                rewardData.rewards = new List<RewardData>();
                foreach (var r in rewards)
                {
                    rewardData.rewards.Add(r.MakeClone());
                }
            }
            return rewardData;
        }

        public override string ToString()
        {
            return string.Format("[CompositeRewardData rewards={0}]",
                rewards != null? String.Join(",", rewards.Select(r => r.ToString()).ToArray()): "null");
        }
    }
}
