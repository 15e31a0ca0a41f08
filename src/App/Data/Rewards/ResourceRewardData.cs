/*
 * Carries resource rewards as key-to-amount pairs under RewardData and serializes them with
 * protobuf-net. The constructor sets the type tag that RewardData.DecompositeReward switches on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ProtoBuf;

namespace App.Data.Rewards {
    [ProtoContract]
    public class ResourceRewardData : RewardData {
        [ProtoMember(1)] public Dictionary<string, int> resources;

        public ResourceRewardData() {
            type = RewardType.Resource;
        }

        public override RewardData MakeClone() {
            var obj = new ResourceRewardData();
            if (resources != null) {
                obj.resources = new Dictionary<string, int>(resources);
            }
            return obj;
        }

        /// <summary>
        /// Renders the pairs as text like "gold:10,gems:2", or as "null" when the map is unset.
        /// </summary>
        public override string ToString() {
            return string.Format(@"[ResourceRewardData resources={0}]",
                this.resources != null ? String.Join(",", resources.Select(r => r.Key + ":" + r.Value).ToArray()) : "null");
        }
    }
}
