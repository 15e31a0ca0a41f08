/*
 * Serializable description of a battle whose MakeClone builds a deep copy, with the rules and each
 * player cloned through their own MakeClone.
 */
using System.Collections.Generic;
using Framework.GameCore.Data;
using ProtoBuf;

namespace Framework.Photon.Data.Battle
{
    /// <summary>
    /// What a battle is made of: the game type, its rules and its players by user id.
    /// </summary>
    [ProtoContract]
    public class BattleDescriptionBase
    {
        [ProtoMember(1)] public string gameType;

        [ProtoMember(2)] public string battleName;

        [ProtoMember(3)] public BattleRulesBase rules;

        [ProtoMember(4)] public Dictionary<string, PlayerDescriptionBase> players;

        public BattleDescriptionBase MakeClone()
        {
            var clone = new BattleDescriptionBase
            {
                gameType = gameType,
                battleName = battleName,
                rules = rules != null ? rules.MakeClone() : null
            };
            // A null players map stays null in the clone rather than becoming empty.
            if (players != null)
            {
                clone.players = new Dictionary<string, PlayerDescriptionBase>();
                foreach (var pair in players)
                {
                    // Keys are reused as strings and values get fresh clones, so editing a clone's
                    // players leaves the original untouched.
                    clone.players.Add(pair.Key, pair.Value.MakeClone());
                }
            }
            return clone;
        }
    }
}
