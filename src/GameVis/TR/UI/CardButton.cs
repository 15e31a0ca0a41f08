/*
 * Wraps one card slot on the game screen. It owns a CardView for the held card, refreshes its
 * cooldown fill and lock every frame, and forwards pointer events to callbacks assigned from
 * outside. SetCard may be called before initialization, when it only stores the card; Initialize
 * then applies it once the background image is found. The view is created for the first non-null
 * card and reused afterwards, and SetCardTemplate hides it when the card is cleared. Pointer
 * handlers do nothing until initialized or while no card is set.
 */
using System;
using ClientFramework.UI;
using Games.TR.Data.Static;
using ClientFramework;
using ClientFramework.App;
using Games.TR.Data;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace GameVis.TR.UI
{
    public class CardButton : UIElement, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler,
        IPointerExitHandler
    {
        public Action<CardButton> onPointerDownCallback;
        public Action<CardButton> onPointerUpCallback;
        public Action<CardButton> onPointerEnterCallback;
        public Action<CardButton> onPointerExitCallback;

        private Image _backgroundImage;

        public Card card { get; private set; }
        public CardView cardView { get; private set; }

        /// <summary>
        /// Set by OnPointerEnter and cleared by OnPointerExit.
        /// </summary>
        public bool isUnderTouch { get; private set; }
        public GameScreen gameScreen { get; private set; }

        /// <summary>
        /// gameScreen is stored first because Update reaches the game visualization through it.
        /// </summary>
        public void Initialize(GameScreen gameScreen)
        {
            this.gameScreen = gameScreen;
            Initialize();
        }

        protected override bool Initialize()
        {
            if (!base.Initialize())
                return false;

            _backgroundImage = rectTransform.GetComponent<Image>();
            SetCard(card);

            return true;
        }

        public void ShowHighlight(bool show)
        {
            // With the highlight off, the color is fully transparent black, so the background
            // vanishes without disabling the image.
            _backgroundImage.color = show ? Color.white : new Color(0f, 0f, 0f, 0f);
        }

        public void SetCard(Card card)
        {
            this.card = card;

            if (!isInitialized)
                return;

            // With no view and no card there is nothing to show; a view is only created for a
            // non-null card.
            if (card == null && cardView == null)
                return;

            if (cardView == null)
            {
                if (card != null)
                {
                    cardView = CardView.Create(card.template, rectTransform);
                }
                else
                {
                    return;
                }
            }

            cardView.SetCardTemplate(card != null ? card.template : null);
            // Locked when the slot is empty or the card is already used; Update adds battle phase
            // and cooldown to the lock.
            cardView.SetLock(card == null || card.isUsed);

        }

        protected override void Update()
        {
            if (!isInitialized || card == null)
                return;

            var player = gameScreen.gameVisualization.appPlayerController.player;

            if (player == null)
                return;


            // The fill is the remaining fraction of the template cooldown, clamped to 0 to 1, and
            // 0 once the card is used. For example, a cooldown of 3 out of a template cooldown of
            // 12 gives 0.25.
            var cooldown = card.cooldown > 0 && !card.isUsed ? Mathf.Clamp01((float) card.cooldown / card.template.cooldown) : 0f;
            cardView.SetCooldown(cooldown);
            // Locked outside the Battle phase, after use, or while any cooldown remains.
            cardView.SetLock(gameScreen.gameVisualization.time.battlePhase != BattlePhase.Battle || card.isUsed || card.cooldown > 0);

            base.Update();
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            if (!isInitialized || card == null)
                return;

            if (onPointerDownCallback != null)
                onPointerDownCallback(this);
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            if (!isInitialized || card == null)
                return;

            if (onPointerUpCallback != null)
                onPointerUpCallback(this);
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            if (!isInitialized || card == null)
                return;

            isUnderTouch = true;
            if (onPointerEnterCallback != null)
                onPointerEnterCallback(this);
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            if (!isInitialized || card == null)
                return;

            isUnderTouch = false;
            if (onPointerExitCallback != null)
                onPointerExitCallback(this);
        }

        public override void Dispose()
        {
            if (isDisposed)
                return;
            if (cardView != null)
            {
                cardView.Dispose();
                cardView = null;
            }
            _backgroundImage = null;
            gameScreen = null;
            card = null;

            base.Dispose();
        }
    }
}
