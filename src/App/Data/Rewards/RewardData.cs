/*
 * Defines the protobuf-net base class for all rewards: the type field picks the kind, and each
 * subclass carries the payload. DecompositeReward splits any reward, including nested composites,
 * into rewards of one entry each.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace App.Data.Rewards {
    /// <summary>
    /// The ProtoInclude numbers identify each subclass in serialized data. Changing one means
    /// stored or sent rewards can no longer be read back as that subclass.
    /// </summary>
    [ProtoContract]
    [ProtoInclude(1001, typeof(CompositeRewardData))]
    [ProtoInclude(1002, typeof(ResourceRewardData))]
    [ProtoInclude(1003, typeof(CardRewardData))]
    [ProtoInclude(1004, typeof(HeroRewardData))]
    public class RewardData {
        [ProtoMember(1)] public RewardType type;

        public RewardData() { }

        /// <summary>
        /// Returns null here; each subclass shown overrides it with its own copy.
        /// </summary>
        public virtual RewardData MakeClone() {
            return null;
        }

        public override string ToString() {
            return String.Format("[{0} type={1}]", GetType().Name, type);
        }

        /// <summary>
        /// Flattens a reward into single-entry rewards. For example, resources {gold:10, gems:2}
        /// becomes two rewards. Any other type throws.
        /// </summary>
        public static List<RewardData> DecompositeReward(RewardData rewardData) {
            if (rewardData.type == RewardType.Composite) {
                var rewards = rewardData as CompositeRewardData;
                var result = new List<RewardData>();
                // Recursion flattens composites at any depth. For example, a composite holding
                // resources {gold:10, gems:2} and cards {Knight:3} yields three rewards.
                foreach (var nestedR in rewards.rewards) {
                    result.AddRange(DecompositeReward(nestedR));
                }
                return result;
            } else if (rewardData.type == RewardType.Resource) {
                var rewards = rewardData as ResourceRewardData;
                var result = new List<RewardData>();
                // An empty map yields an empty list, and a null map throws when it is enumerated.
                foreach (var nestedR in rewards.resources) {
                    result.Add(new ResourceRewardData() { resources = new Dictionary<string, int>() { { nestedR.Key, nestedR.Value } } });
                }
                return result;
            } else if (rewardData.type == RewardType.Card) {
                var rewards = rewardData as CardRewardData;
                var result = new List<RewardData>();
                foreach (var nestedR in rewards.cards) {
                    result.Add(new CardRewardData() { cards = new Dictionary<string, int>() { { nestedR.Key, nestedR.Value } } });
                }
                return result;
            } else if (rewardData.type == RewardType.Hero) {
                var rewards = rewardData as HeroRewardData;
                var result = new List<RewardData>();
                foreach (var nestedR in rewards.heroes) {
                    result.Add(new HeroRewardData() { heroes = new Dictionary<string, int>() { { nestedR.Key, nestedR.Value } } });
                }
                return result;
            } else {
                throw new Exception("Unknown resource type: " + rewardData.type);
            }
        }
    }
}
