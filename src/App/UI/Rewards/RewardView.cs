/*
 * Base for reward views. The static Create picks a subclass by reward type, and Initialize finds
 * the Amount text, which subclasses fill in after calling it.
 */
using System;
using App.Data;
using App.Data.Rewards;
using ClientFramework.UI;
using TMPro;
using UnityEngine;

namespace App.UI.Rewards
{
    public abstract class RewardView : UIElement
    {
        protected TextMeshProUGUI _amountText;

        /// <summary>
        /// Both types use the same App/UI/Reward prefab and differ only in the component added and
        /// the data cast, so the cast must match the type tag. Any other type throws.
        /// </summary>
        public static RewardView Create(RewardData rewardData, RectTransform parent)
        {
            switch(rewardData.type)
            {
                case RewardType.Resource:
                {
                    var view = Create<ResourceRewardView>("App/UI/Reward", parent);
                    view.Initialize((ResourceRewardData)rewardData);
                    return view;
                }
                case RewardType.Card:
                {
                    var view = Create<CardRewardView>("App/UI/Reward", parent);
                    view.Initialize((CardRewardData)rewardData);
                    return view;
                }
                default:
                    throw new Exception("Unknown reward type: " + rewardData.type);
            }
        }

        protected override bool Initialize()
        {
            if(base.Initialize() == false)
                return false;
            // Subclasses write _amountText only after base.Initialize returns true, so it is set
            // by then.
            _amountText = rectTransform.Find("Amount").GetComponent<TextMeshProUGUI>();
            return true;
        }

        public override void Dispose()
        {
            if(isDisposed)
                return;
            _amountText = null;
            base.Dispose();
        }
    }
}
