/*
 * Holds a hero reward as a map from hero key to count, serialized by protobuf-net as a RewardData
 * subclass.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ProtoBuf;

namespace App.Data.Rewards {
    [ProtoContract]
    public class HeroRewardData : RewardData {
        [ProtoMember(1)] public Dictionary<string, int> heroes;

        public HeroRewardData() {
            type = RewardType.Hero;
        }

        public override RewardData MakeClone() {
            var obj = new HeroRewardData();
            // A null map stays null in the clone. Otherwise the copy holds int values, so changing
            // either map does not affect the other.
            if (heroes != null) {
                obj.heroes = new Dictionary<string, int>(heroes);
            }
            return obj;
        }

        public override string ToString() {
            return string.Format(@"[HeroRewardData heroes={0}]",
                this.heroes != null ? String.Join(",", heroes.Select(r => r.Key + ":" + r.Value).ToArray()) : "null");
        }
    }
}
