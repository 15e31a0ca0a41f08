/*
 * Per-player match state added to PlayerDataBase: team, unit and spell card lists, planned card
 * uses, mana and the last mana charge time. Cloning lets the base copy its fields first, then
 * deep-copies each list.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using ProtoBuf;
using Framework.GameCore.Data;
using Framework.Photon;
using Games.TR.Data.Actions;
using Games.TR.Data.Entities;
using Games.TR.Data.Events;

namespace Games.TR.Data
{
	[ProtoContract]
	public class PlayerData : PlayerDataBase
	{
		[ProtoMember(1)] public TeamId teamId;

		[ProtoMember(2)] public List<CardData> unitCards;

		[ProtoMember(3)] public List<CardData> spellCards;

		[ProtoMember(4)] public List<PlannedUseCardData> plannedUseCards;

		[ProtoMember(5)] public int mana;

		[ProtoMember(6)] public int lastManaChargeTime;

		public PlayerData()
		{
		}

		public override PlayerDataBase MakeClone()
		{
			var clone = new PlayerData();
			CopyParametersTo(clone);
			return (clone);
		}

		protected override void CopyParametersTo(PlayerDataBase target)
		{
			base.CopyParametersTo(target);

			// The cast throws unless target is a PlayerData or a subclass of it.
			var result = (PlayerData)target;
			result.teamId = teamId;
			// Each list is rebuilt only when present, and every card is cloned, so the copy's
			// cooldowns and used flags can change on their own.
			if (unitCards != null)
			{
				result.unitCards = new List<CardData>();
				foreach (var cardData in unitCards)
				{
					result.unitCards.Add(cardData.MakeClone());
				}
			}
			if (spellCards != null)
			{
				result.spellCards = new List<CardData>();
				foreach (var cardData in spellCards)
				{
					result.spellCards.Add(cardData.MakeClone());
				}
			}
			if (plannedUseCards != null)
			{
				result.plannedUseCards = new List<PlannedUseCardData>();
				foreach (var plannedUseCard in plannedUseCards)
				{
					result.plannedUseCards.Add(plannedUseCard.MakeClone());
				}
			}
			// The two mana values are plain ints and are copied directly.
			result.mana = mana;
result.lastManaChargeTime = lastManaChargeTime;
		}
	}
}
