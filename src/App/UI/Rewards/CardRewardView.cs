/*
 * Shows a card reward as a card view plus an x-count label inside the shared reward prefab.
 */
using App.Data.Rewards;
using ClientFramework.App;
using GameVis.TR.UI;
using UnityEngine;
using System.Linq;

namespace App.UI.Rewards
{
    public class CardRewardView : RewardView
    {
        private CardRewardData _rewardData;
        private RectTransform _container;
        private CardView _cardView;

        /// <summary>
        /// The data is stored before Initialize runs because the override reads _rewardData.
        /// </summary>
        public void Initialize(CardRewardData rewardData)
        {
            _rewardData = rewardData;
            Initialize();
        }

        protected override bool Initialize()
        {
            if(base.Initialize() == false)
                return false;
            _container = rectTransform.Find("View").GetComponent<RectTransform>();
            // Only the first entry of cards is shown: its key is a card id and its value is the
            // count, so a value of 3 reads x3. An empty collection makes First throw. The card is
            // drawn from its level 0 template.
            var card = _rewardData.cards.First();
            var cardTmpl = TRApplication.instance.staticAppData.cards[card.Key].cardLevels[0].cardTemplate;
            var tmpl = TRApplication.instance.staticGameData.cardTemplates[cardTmpl];
            _cardView = CardView.Create(tmpl, _container);
            _amountText.text = "x" + card.Value;
            return true;
        }

        /// <summary>
        /// Disposes the card view it created before the base disposal.
        /// </summary>
        public override void Dispose()
        {
            if(isDisposed)
                return;
            if(_cardView != null)
            {
                _cardView.Dispose();
                _cardView = null;
            }
            _container = null;
            base.Dispose();
        }
    }
}
