/*
 * Builds and fills the visual for one card template from the Game/UI/Card prefab. Create
 * instantiates it under a parent, and Initialize looks up the child elements before applying the
 * template. SetCardTemplate finds the view data in TRApplication's static view data by viewDataId
 * and hides the whole object for a null template. Otherwise it sets the border color by card type,
 * plus the icon, name, level and mana cost. CardButton drives SetLock and SetCooldown every frame.
 */
using App;
using ClientFramework.UI;
using Games.TR.Data.Static;
using ClientFramework;
using ClientFramework.App;
using Games.TR.Data;
using Games.TR.Data.Static.Actions;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace GameVis.TR.UI
{
    public class CardView : UIElement
    {
        private Image _cooldownImage;
        private Image _lockImage;
        private Image _borderImage;
        private Image _image;
        private TextMeshProUGUI _nameText;
        private TextMeshProUGUI _manaCostText;
        private TextMeshProUGUI _levelText;

        public CardTemplate template { get; private set; }
        public CardViewData viewData { get; private set; }

        public static CardView Create(CardTemplate cardTemplate, RectTransform parent = null)
        {
            var cardView = UIElement.Create<CardView>("Game/UI/Card", parent, false, true);
            cardView.Initialize(cardTemplate);
            return cardView;
        }

        protected void Initialize(CardTemplate cardTemplate)
        {
            if (!Initialize())
                return;

            // The mana group is hidden, though SetCardTemplate still writes its cost text.
            rectTransform.Find("Mana").gameObject.SetActive(false);
            _nameText = rectTransform.Find("Name").GetComponent<TextMeshProUGUI>();
            _manaCostText = rectTransform.Find("Mana/Cost").GetComponent<TextMeshProUGUI>();
            _levelText = rectTransform.Find("Level").GetComponent<TextMeshProUGUI>();
            _cooldownImage = rectTransform.Find("Cooldown").GetComponent<Image>();
            _lockImage = rectTransform.Find("Lock").GetComponent<Image>();
            _borderImage = rectTransform.GetComponent<Image>();
            _image = rectTransform.Find("Icon/Image").GetComponent<Image>();

            SetCardTemplate(cardTemplate);
        }

        public void SetCardTemplate(CardTemplate cardTemplate)
        {
            template = cardTemplate;
            // View data is resolved before the initialization check, so template and viewData stay
            // in step even on an uninitialized view.
            viewData = template != null ? TRApplication.instance.staticGameViewData.cards[template.viewDataId] : null;

            gameObject.SetActive(template != null);

            if (!isInitialized)
                return;

            if (template == null)
            {
                _nameText.text = string.Empty;
                _manaCostText.text = string.Empty;
                return;
            }

            // Unit cards get one border color and all other card types another.
            _borderImage.color = template.type == CardType.Unit ? new Color32(137, 70, 180, 255) : new Color32(85, 154, 227, 255);
            _image.sprite = SpriteCache.Instance.GetSprite(viewData.icon);

            _nameText.text = viewData.name;
            // The name text appears only as a fallback when no icon sprite is found.
            _nameText.gameObject.SetActive(_image.sprite == null);

            // Levels are stored from 0 and shown from 1, and the label is hidden at level 0; level
            // 2 displays 3.
            _levelText.text = (cardTemplate.level+1).ToString();
            _levelText.gameObject.SetActive(cardTemplate.level > 0);

            _manaCostText.text = template.manaCost.ToString();
        }

        public void SetLock(bool locked)
        {
            _lockImage.gameObject.SetActive(locked);
        }

        /// <summary>
        /// cooldown is a fill fraction, and the overlay is hidden at 0 so a finished cooldown
        /// leaves no empty image.
        /// </summary>
        public void SetCooldown(float cooldown)
        {
            _cooldownImage.fillAmount = cooldown;
            _cooldownImage.gameObject.SetActive(cooldown > 0f);
        }

        public override void Dispose()
        {
            if (isDisposed)
                return;

            _borderImage = null;
            _image = null;
            _cooldownImage = null;
            _lockImage = null;
            _nameText = null;
            _levelText = null;
            _manaCostText = null;
            template = null;
            viewData = null;

            base.Dispose();
        }
    }
}
