/*
 * Holds the settings for one battle phase as a protobuf contract: phase length, fog and planning
 * flags, allowed card types and mana values. MakeClone returns a copy that shares no list with the
 * source.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using ProtoBuf;
using Framework.GameCore.Data;
using Framework.Photon;


namespace Games.TR.Data
{
	[ProtoContract]
	public class BattlePhaseRules
	{
		[ProtoMember(1)] public int phaseTime;

		[ProtoMember(2)] public bool fogOfWar;

		[ProtoMember(3)] public bool planning;

		/// <summary>
		/// Tag 7 is out of source order, which is fine because protobuf-net matches fields by tag
		/// number and not by declaration position.
		/// </summary>
		[ProtoMember(7)] public List<CardType> allowedCards;

		[ProtoMember(4)] public int manaLimit;

		[ProtoMember(5)] public int bonusMana;

		[ProtoMember(6)] public int manaChargeTicks;

		public BattlePhaseRules()
		{
		}

		public BattlePhaseRules MakeClone()
		{
			// The list is copied element by element, so editing the clone's allowed cards leaves
			// the source unchanged; a null list stays null.
			var clone = new BattlePhaseRules
			{
				phaseTime = phaseTime,
				fogOfWar = fogOfWar,
				planning = planning,
				allowedCards = allowedCards != null ? new List<CardType>(allowedCards) : null,
				manaLimit = manaLimit,
				bonusMana = bonusMana,
manaChargeTicks = manaChargeTicks
			};

			return (clone);
		}
	}
}
