/*
 * Extends the base user with a card collection, two decks, chest charging and reward handling,
 * plus two menu choices stored in PlayerPrefs. The constructor registers the card collection in
 * the inherited repository. InitUserData then syncs the cards from a TRAppUserData snapshot and
 * resolves deck ids into those same card objects, so the decks are only valid after that call.
 * Update refills chests based on server time, and AddReward walks reward trees into resource and
 * card grants.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using App.Data;
using App.Data.Rewards;
using ClientFramework.App;
using Framework.Common.Collections;
using Framework.Photon.Data.Users;

namespace App.Users
{
	public class TRAppUser:AppUser
	{
		/// <summary>
		/// Keyed by card template id: the decks and AddCard look cards up by template id.
		/// </summary>
		public ItemCollection<string,AppCard> cards{get;private set;}
		public List<AppCard> unitDeck;
		public List<AppCard> spellDeck;
		/// <summary>
		/// Chests left. Update refills this to 5 once it reaches zero and chestChargeTime has
		/// passed.
		/// </summary>
		public int chestCount;
		/// <summary>
		/// Server time, in DateTime ticks, at which chests may be refilled.
		/// </summary>
		public long chestChargeTime;

		private string _selectedMap;
        public string selectedMap
        {
            get { return _selectedMap; }
            set
            {
                // An unchanged value skips the PlayerPrefs write and Save.
                if (_selectedMap == value) return;
                _selectedMap = value;
                PlayerPrefs.SetString("SelectedMap", _selectedMap);
                PlayerPrefs.Save();
            }
        }
        private int _selectedTeamSize;

        public int selectedTeamSize
        {
            get { return _selectedTeamSize; }
            set
            {
                if (_selectedTeamSize == value) return;
                _selectedTeamSize = value;
                PlayerPrefs.SetInt("SelectedTeamSize", _selectedTeamSize);
                PlayerPrefs.Save();
            }
        }

        public TRAppUser() : base()
        {
            // Stored choices are read into the backing fields rather than the properties, so
            // loading does not write them back. The defaults apply when nothing is stored.
            _selectedMap = PlayerPrefs.GetString("SelectedMap", "classic");
            _selectedTeamSize = PlayerPrefs.GetInt("SelectedTeamSize", 3);
            cards = new ItemCollection<string, AppCard>("Cards");
            repository.AddItem(cards);
        }

        public override void InitUserData(AppUserData userData)
		{
			base.InitUserData(userData);
			// The cast throws unless the caller passes a TRAppUserData.
			TRAppUserData trAppUserData = (TRAppUserData) userData;
			// Cards the snapshot no longer has are removed first. Their keys are copied into a
			// list so the collection is not modified while it is being enumerated.
			List<string> toRemove = cards.GetKeys().Where(id => !trAppUserData.cards.ContainsKey(id)).ToList();
			foreach (var x in toRemove)
				cards.RemoveItem(x);

			foreach (var pair in trAppUserData.cards)
			{
				// Existing cards are updated in place, so AppCard instances held elsewhere stay
				// the same objects.
				if (cards.HaveItem(pair.Key))
				{
					cards.GetItem(pair.Key).UpdateData(pair.Value);
				}
				else
				{
					cards.AddItem(new AppCard(pair.Value));
				}
			}

			// Decks are rebuilt from the snapshot's ids and point at the card objects just synced.
			// An id missing from cards adds whatever GetItem returns for an absent key, which
			// AddCard treats as null.
			unitDeck = new List<AppCard>();
			foreach (var templateId in trAppUserData.unitDeck)
			{
				unitDeck.Add(cards.GetItem(templateId));
            }

			spellDeck = new List<AppCard>();
			foreach (var templateId in trAppUserData.spellDeck)
			{
				spellDeck.Add(cards.GetItem(templateId));
			}

			chestCount = trAppUserData.chestCount;
			chestChargeTime = trAppUserData.chestChargeTime;
        }

		public void Update()
		{
			// Refills only when no chests remain and server time has reached the charge time. Both
			// values are in ticks.
			if (chestCount <= 0 && chestChargeTime <= TRApplication.instance.dbMediator.serverTime)
			{
				ChargeChests();
			}
		}

		public void ChargeChests()
		{
			chestCount = 5;
			// The next charge is one hour later: 3600 s is 36,000,000,000 ticks added to the
			// current server time.
			chestChargeTime = new DateTime(TRApplication.instance.dbMediator.serverTime).AddSeconds(3600.0).Ticks;
		}

		public void AddReward(RewardData reward)
		{
			// Composite rewards recurse, so nested composites are flattened. Null inner
			// collections are skipped, and an unrecognised type throws.
			switch (reward.type)
			{
				case RewardType.Resource:
					{
						ResourceRewardData resourceRewardData = (ResourceRewardData) reward;
						if (resourceRewardData.resources != null)
						{
							foreach (KeyValuePair<string, Int32> pair in resourceRewardData.resources)
							{
								AddResource(pair.Key, pair.Value);
							}
						}
						break;
					}
				case RewardType.Card:
					{
						CardRewardData cardRewardData = (CardRewardData) reward;
						if (cardRewardData.cards != null)
						{
							foreach (KeyValuePair<string, Int32> pair in cardRewardData.cards)
							{
								AddCard(pair.Key, pair.Value);
							}
						}
					}
					break;
				case RewardType.Composite:
					{
						CompositeRewardData compositeRewardData = (CompositeRewardData) reward;
						if (compositeRewardData.rewards != null)
						{
							foreach (RewardData rewardData in compositeRewardData.rewards)
							{
								AddReward(rewardData);
							}
						}
					}
					break;
				default:
					throw new Exception("Unknown reward type: " + reward.type);
			}
		}

		public void AddResource(string resourceId, int amount)
		{
			resources.AddValue(resourceId, amount);
		}

		public void AddCard(string cardId, int amount)
		{
			// A missing card is created at level 0 with the amount as its experience. An owned
			// card gains the amount as experience.
			AppCard card = cards.GetItem(cardId);
			if (card == null)
			{
				cards.AddItem(new AppCard(new AppCardData {templateId = cardId, level = 0, expPoints = amount}));
			}
			else
			{
				card.expPoints += amount;
			}
		}

        public override void Dispose()
        {
            if (isDisposed) return;
            cards = null;
			// unitDeck and spellDeck are only created in InitUserData, which may not have run yet.
			if (unitDeck != null)
				unitDeck.Clear();
			if (spellDeck != null)
				spellDeck.Clear();
            base.Dispose();
        }
    }
}
