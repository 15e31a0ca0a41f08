/*
 * Describes a player entering a battle, on top of PlayerDescriptionBase: team, chosen unit and
 * spell card ids, map id and team size. MakeClone copies the base identity fields by hand and
 * rebuilds both card lists.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using ProtoBuf;
using Framework.Photon.Data.Battle;
using Framework.Photon;

namespace Games.TR.Data
{
	[ProtoContract]
	public class PlayerDescription : PlayerDescriptionBase
	{
		[ProtoMember(1)] public TeamId teamId;

		[ProtoMember(2)] public List<string> unitCards;

		[ProtoMember(3)] public List<string> spellCards;

		[ProtoMember(4)] public string mapId;

		[ProtoMember(5)] public int teamSize;

		public PlayerDescription()
		{
		}

		public override PlayerDescriptionBase MakeClone()
		{
			// userId, userName and type are set directly here rather than through a base copy
			// method.
			var clone = new PlayerDescription
			{
				userId = userId,
				userName = userName,
				type = type,
				teamId = teamId,
				mapId = mapId,
				teamSize = teamSize
			};
			// Strings are immutable, so new lists holding the same strings give an independent
			// copy; null lists stay null.
			if (unitCards != null)
			{
				clone.unitCards = new List<string>();
				foreach (var unitCard in unitCards)
				{
					clone.unitCards.Add(unitCard);
				}
			}
			if (spellCards != null)
			{
				clone.spellCards = new List<string>();
				foreach (var spellCard in spellCards)
				{
					clone.spellCards.Add(spellCard);
				}
			}
			return (clone);
		}
	}
}
