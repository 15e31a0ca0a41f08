/*
 * Panel that shows a card's name and its cooldown progress. Initialize(card, viewData) runs the
 * base setup first so the cooldown text exists. It then stores the card, sets the name from the
 * view data and fills in the cooldown line.
 */
using UnityEngine;
using UnityEngine.UI;
using Games.TR.Data;
using Games.TR.Data.Static;
using ClientFramework.UI;

namespace GameVis.TR.UI
{
    public class UseCardInfoPanel: UIElement

    {
        private Card _card;
        private TMPro.TextMeshProUGUI _cooldownText;

        public UseCardInfoPanel()
        {
        }

        public void Initialize(Card card, CardViewData cardViewData)
        {
            Initialize();
            _card = card;
            var nameText = rectTransform.Find("Name").GetComponent<TMPro.TextMeshProUGUI>();

            nameText.text = cardViewData.name;
            UpdateCooldown(card.cooldown);
        }

        protected override bool Initialize()
        {
            if (base.Initialize() == false)
                return false;
            _cooldownText = rectTransform.Find("Mana").GetComponent<TMPro.TextMeshProUGUI>();
            return true;
        }

        public void UpdateCooldown(int playerMana)
        {
            // Reads the stored card's current cooldown and its template's cooldown, e.g. Cooldown
            // 2/5, so the card must be set before this is called.
            _cooldownText.text = "Cooldown " + _card.cooldown + "/" + _card.template.cooldown;
        }

        public override void Dispose()
        {
            if (isDisposed)
                return;

            _cooldownText = null;
            _card = null;
            base.Dispose();
        }
    }
}
