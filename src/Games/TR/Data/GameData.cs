/*
 * Full snapshot of a match: game state, rules, tick, players keyed by id and the list of entities.
 * MakeClone deep-copies each part through that part's own MakeClone.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using ProtoBuf;
using Framework.GameCore;
using Framework.GameCore.Data;
using Framework.Photon;
using Games.TR.Data.Entities;

namespace Games.TR.Data
{
	[ProtoContract]
	public class GameData : GameDataBase
	{
		[ProtoMember(1)] public GameState state;

		[ProtoMember(2)] public BattleRules rules;

		[ProtoMember(3)] public int tick;

		[ProtoMember(4)] public Dictionary<int, PlayerData> players;

		[ProtoMember(5)] public List<EntityData> entities;

		public GameData()
		{
		}

		public override GameDataBase MakeClone()
		{
			var clone = new GameData();
			CopyParametersTo(clone);
			return (clone);
		}

		protected override void CopyParametersTo(GameDataBase target)
		{
			var result = (GameData)target;
			result.state = state;
			result.tick = tick;
			// Null rules stay null; otherwise the copy's rules and their phases are independent of
			// the source.
			result.rules = rules != null ? (BattleRules)rules.MakeClone() : null;
			if (players != null)
			{
				result.players = new Dictionary<int, PlayerData>();
				// The clone's keys come from each player's id and not from the source key, and Add
				// throws ArgumentException if two players share an id.
				foreach (var playerData in players.Values)
				{
					result.players.Add(playerData.id, (PlayerData)playerData.MakeClone());
				}
			}
			if (entities != null)
			{
				result.entities = new List<EntityData>();
				foreach (var d in entities)
				{
					// Entity cloning is virtual, so each unit, area or wall keeps its subtype in
					// the copy.
					result.entities.Add(d.MakeClone());
				}
			}
		}
	}
}
