/*
 * Shows one owned card as a UI element: the card art in a child CardView, an experience label and
 * an upgrade sign. Create loads the Game/UI/AppCard prefab and calls Initialize, which finds the
 * Card, Exp and UpgradeSign children and then renders through UpdateAppCard. UpdateAppCard can be
 * called again whenever the card changes, and Dispose releases the child CardView.
 */
using App.Users;
using ClientFramework.UI;
using UnityEngine;
using GameVis.TR.UI;
using TMPro;

namespace App.Home
{
    public class AppCardView : UIElement
    {        
        private TextMeshProUGUI _expText;
        private GameObject _upgradeSign;
        private RectTransform _cardViewContainer;
        private CardView _cardView;

        public AppCard appCard
        {
            get; private set;
        }

        public CardView cardView
        {
            get
            {
                return _cardView;
            }
        }

        public static AppCardView Create(AppCard appCard, RectTransform parent = null)
        {
            AppCardView cardView = UIElement.Create<AppCardView>("Game/UI/AppCard", parent);
            cardView.Initialize(appCard);            
            return cardView;
        }

        protected void Initialize(AppCard appCard)
        {
            if(!Initialize())
            {
                return;
            }            

            _cardViewContainer = rectTransform.Find("Card").GetComponent<RectTransform>();
            _expText = rectTransform.Find("Exp").GetComponent<TextMeshProUGUI>();
            _upgradeSign = rectTransform.Find("UpgradeSign").gameObject;            

            UpdateAppCard(appCard);
        }

        public void UpdateAppCard(AppCard appCard)
        {
            // The card is stored even when the view is not yet initialized; Initialize renders it
            // later by calling this method.
            this.appCard = appCard;

            if(!isInitialized)
            {
                return;
            }

            // A null card clears the label, hides the sign and disposes the art, leaving an empty
            // frame.
            if(appCard == null)
            {
                _expText.text = string.Empty;
                _upgradeSign.gameObject.SetActive(false);
                if (_cardView != null)
                {
                    _cardView.Dispose();
                    _cardView = null;
                }
                return;
            }

            // The existing CardView is reused while its template matches the card's template and
            // is replaced when they differ.
            if (_cardView != null && _cardView.template != appCard.cardTemplate)
            {
                _cardView.Dispose();                
                _cardView = null;
            }
            if (_cardView == null)
            {
                _cardView = GameVis.TR.UI.CardView.Create(appCard.cardTemplate, _cardViewContainer);
            }
            
            // For a card at level 1 with maxLevel 3, this reads cardLevels[2]. With 40 exp against
            // an expRequired of 50, the label shows 40/50 in white and the sign stays hidden; with
            // 60 exp the label turns green and the sign appears. A card at maxLevel shows MAX.
            var nextCardLevel = appCard.level < appCard.template.maxLevel ? appCard.template.cardLevels[appCard.level + 1] : null;
            if (nextCardLevel != null)
            {
                _expText.text = string.Concat(appCard.expPoints, '/', nextCardLevel.expRequired);
                _expText.color = appCard.expPoints >= nextCardLevel.expRequired ? Color.green : Color.white;
                _upgradeSign.SetActive(appCard.expPoints >= nextCardLevel.expRequired);
            }
            else
            {                
                _expText.text = "MAX";
                _expText.color = Color.white;
                _upgradeSign.SetActive(false);
            }            
        }

        public override void Dispose()
        {
            // Repeated calls return early, so disposing twice releases the CardView only once.
            if (isDisposed)
            {
                return;
            }            

            if (_cardView != null)
            {
                _cardView.Dispose();
                _cardView = null;
            }
            _cardViewContainer = null;            

            _expText = null;
            _upgradeSign = null;

            appCard = null;

            base.Dispose();
        }
    }
}
