/*
 * Lets the player edit a unit deck and a spell deck by dragging owned cards between deck slots and
 * an unused pile, and saves the result when leaving. Each time the screen is enabled, RefreshCards
 * copies the user's decks into private working lists and RefreshCardViews builds one card view per
 * entry. Deck views get a CardDropSlot, and every view gets a DraggableCard whose drop reports
 * back to OnCardDropped. Drops, randomizing and card upgrades change only the working lists and
 * redraw them. The user's decks are touched only in OnBackButtonClick, which compares, stores and
 * sends the new decks before returning to the home state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using App.Users;
using ClientFramework.App;
using ClientFramework.UI;
using ClientFramework.UI.Screens;
using ClientFramework.UI.Windows;
using UnityEngine;
using UnityEngine.UI;

namespace App.Home
{
    public class CardDeckSetupScreen : ScreenUIElement
    {
        private Button _backButton;
        private Button _randomizeButton;
        private RectTransform _unitDeckCardsContainer;
        private RectTransform _spellDeckCardsContainer;
        private RectTransform _unusedCardsContainer;
        /// <summary>
        /// Views currently shown for each card list below; RefreshCardViews rebuilds all three
        /// together, so their order follows the card lists.
        /// </summary>
        private List<AppCardView> _unitDeckCardViews = new List<AppCardView>();
        private List<AppCardView> _spellDeckCardViews = new List<AppCardView>();
        private List<AppCardView> _unusedCardViews = new List<AppCardView>();
        /// <summary>
        /// Working copies changed by drags and randomizing; the user's stored deck lists stay as
        /// they were until OnBackButtonClick finds a difference.
        /// </summary>
        private List<AppCard> _unitDeckCards = new List<AppCard>();
        private List<AppCard> _spellDeckCards = new List<AppCard>();
        private List<AppCard> _unusedCards = new List<AppCard>();
        //---------------------------------------------------------------------
        public CardDeckSetupScreen()
        {
        }

        //---------------------------------------------------------------------
        protected override bool Initialize()
        {
            if (!base.Initialize())
            {
                return false;
            }
            // Find returns null for a missing child, so each named child must exist in the
            // screen's layout or the GetComponent call throws.
            _backButton = rectTransform.Find("BackButton").GetComponent<Button>();
            _backButton.onClick.AddListener(OnBackButtonClick);
            _randomizeButton = rectTransform.Find("RandomizeButton").GetComponent<Button>();
            _randomizeButton.onClick.AddListener(OnRandomizeButtonClick);
            _unitDeckCardsContainer = rectTransform.Find("UnitDeck").GetComponent<RectTransform>();
            _spellDeckCardsContainer = rectTransform.Find("SpellDeck").GetComponent<RectTransform>();
            _unusedCardsContainer = rectTransform.Find("Inventory").GetComponent<RectTransform>();
            return true;
        }

        //---------------------------------------------------------------------
        protected override void OnEnable()
        {
            // OnEnable can run before Initialize has found the containers, and the refresh needs
            // them.
            if (!isInitialized)
            {
                return;
            }
            // Reloading here replaces any unsaved edits from an earlier visit, so the working
            // lists start from the user's stored decks.
            RefreshCards();
            RefreshCardViews();
        }

        //---------------------------------------------------------------------
        public override void OnNativeBackButton()
        {
            // The device back button takes the same save-or-leave path as the on-screen back
            // button.
            OnBackButtonClick();
        }

        //---------------------------------------------------------------------
        private void OnBackButtonClick()
        {
            // A deck counts as changed when a length differs or any position holds a different
            // card, so a reorder alone also triggers a save; for example, unit deck [A,B] against
            // stored [B,A] differs at index 0.
            bool deckChanged = false;
            TRAppUser appUser = TRApplication.instance.trAppUser;
            if (_unitDeckCards.Count != appUser.unitDeck.Count ||
                _spellDeckCards.Count != appUser.spellDeck.Count)
            {
                deckChanged = true;
            }
            if (!deckChanged)
            {
                // The counts are known to be equal here, so indexing the stored decks by i stays
                // in range.
                for (int i = 0; i < _unitDeckCards.Count; i++)
                {
                    if (_unitDeckCards[i] != appUser.unitDeck[i])
                    {
                        deckChanged = true;
                        break;
                    }
                }
                for (int i = 0; i < _spellDeckCards.Count; i++)
                {
                    if (_spellDeckCards[i] != appUser.spellDeck[i])
                    {
                        deckChanged = true;
                        break;
                    }
                }
            }
            if (!deckChanged)
            {
                //Unchanged
                TRApplication.instance.stateMachine.SetState((byte)ApplicationState.Home);
                return;
            }
            // The user's decks are replaced before the save result arrives, and put back if the save
            // fails; new lists are made so later edits here don't change them.
            var savedUnitDeck = appUser.unitDeck;
            var savedSpellDeck = appUser.spellDeck;
            appUser.unitDeck = new List<AppCard>(_unitDeckCards);
            appUser.spellDeck = new List<AppCard>(_spellDeckCards);
            ModalWindow waitWindow = ClientApplication.instance.ShowWaitWindow("Saving deck...", string.Empty);
            TRApplication.instance.dbMediator.SaveBattleDeck(
                appUser.unitDeck.Select(c => c.id).ToList(),
                appUser.spellDeck.Select(c => c.id).ToList(),
                (bool success) =>
                {
                    waitWindow.Dispose();
                    if (!success)
                    {
                        Debug.LogWarning("Saving deck failed");
                        appUser.unitDeck = savedUnitDeck;
                        appUser.spellDeck = savedSpellDeck;
                    }
                    // The screen leaves for the main menu whether or not the save succeeded.
                    TRApplication.instance.stateMachine.SetState((byte)ApplicationState.Home);
                });
        }

        //---------------------------------------------------------------------
        private void OnRandomizeButtonClick()
        {
            // Builds four random unit cards and four random spell cards from everything the user
            // owns, replacing the current edits; nothing is saved until the back button.
            TRAppUser appUser = (TRAppUser)TRApplication.instance.appUser;
            _unitDeckCards.Clear();
            _spellDeckCards.Clear();
            // Every owned card starts in the unused pile, and each card picked below is taken back
            // out of it.
            _unusedCards = new List<AppCard>();
            var allCards = appUser.cards.GetKeys();
            var unitCards = new List<AppCard>();
            var spellCards = new List<AppCard>();
            foreach (var cardId in allCards)
            {
                var card = appUser.cards.GetItem(cardId);
                _unusedCards.Add(card);
                // Any card type other than Unit goes to the spell pool.
                if (card.cardTemplate.type == Games.TR.Data.CardType.Unit)
                {
                    unitCards.Add(card);
                }
                else
                {
                    spellCards.Add(card);
                }
            }
            // Each pick is removed from its pool, so the same card cannot be picked twice into one
            // deck.
            for (int i = 0; i < 4; i++)
            {
                var card = Framework.Common.RandomUtils.RandomListElement(unitCards);
                _unitDeckCards.Add(card);
                unitCards.Remove(card);
                _unusedCards.Remove(card);
            }
            for (int i = 0; i < 4; i++)
            {
                var card = Framework.Common.RandomUtils.RandomListElement(spellCards);
                _spellDeckCards.Add(card);
                spellCards.Remove(card);
                _unusedCards.Remove(card);
            }
            RefreshCardViews();
        }

        //---------------------------------------------------------------------
        private void RefreshCards()
        {
            TRAppUser appUser = TRApplication.instance.trAppUser;
            // ToList makes copies, so edits to the working lists do not alter the user's stored
            // decks.
            _unitDeckCards = appUser.unitDeck.ToList();
            _spellDeckCards = appUser.spellDeck.ToList();
            _unusedCards = new List<AppCard>();
            var allCards = appUser.cards.GetKeys();
            // The unused pile is every owned card whose id appears in neither deck, in the order
            // GetKeys returns the ids.
            foreach (var cardId in allCards)
            {
                if (_unitDeckCards.FirstOrDefault(c => c.id == cardId) != null)
                {
                    continue;
                }
                if (_spellDeckCards.FirstOrDefault(c => c.id == cardId) != null)
                {
                    continue;
                }
                _unusedCards.Add(appUser.cards.GetItem(cardId));
            }
        }

        //---------------------------------------------------------------------
        private void ClearCardViews()
        {
            // Disposes every view and empties the lists, so views from an earlier build are not
            // kept alongside the new ones.
            foreach (var view in _unitDeckCardViews)
            {
                view.Dispose();
            }
            _unitDeckCardViews.Clear();
            foreach (var view in _spellDeckCardViews)
            {
                view.Dispose();
            }
            _spellDeckCardViews.Clear();
            foreach (var view in _unusedCardViews)
            {
                view.Dispose();
            }
            _unusedCardViews.Clear();
        }

        //---------------------------------------------------------------------
        private void RefreshCardViews()
        {
            // Rebuilds all views from the working lists in their current order; every change on
            // this screen is shown through this full rebuild rather than by moving single views.
            ClearCardViews();
            foreach (var card in _unitDeckCards)
            {
                var view = AppCardView.Create(card, _unitDeckCardsContainer);
                var button = view.gameObject.GetComponent<Button>();
                // Each foreach iteration has its own card variable, so every listener opens the
                // info window for its own card.
                button.onClick.AddListener(() =>
                {
                    ShowCardInfoWindow(card);
                });
                // Deck cards get a drop slot holding their id so a dragged card can report what it
                // landed on; the draggable part sits on the inner card view.
                var dropSlot = view.gameObject.AddComponent<CardDropSlot>();
                dropSlot.Initialize(card.id);
                var draggable = view.cardView.gameObject.AddComponent<DraggableCard>();
                draggable.Initialize(card.id, OnCardDropped);
                _unitDeckCardViews.Add(view);
            }
            foreach (var card in _spellDeckCards)
            {
                var view = AppCardView.Create(card, _spellDeckCardsContainer);
                var button = view.gameObject.GetComponent<Button>();
                button.onClick.AddListener(() =>
                {
                    ShowCardInfoWindow(card);
                });
                var dropSlot = view.gameObject.AddComponent<CardDropSlot>();
                dropSlot.Initialize(card.id);
                var draggable = view.cardView.gameObject.AddComponent<DraggableCard>();
                draggable.Initialize(card.id, OnCardDropped);
                _spellDeckCardViews.Add(view);
            }
            // Unused cards get no drop slot, so they can only be dragged, never dropped onto; a
            // drop must land on a deck card to change anything.
            foreach (var card in _unusedCards)
            {
                var view = AppCardView.Create(card, _unusedCardsContainer);
                var button = view.gameObject.GetComponent<Button>();
                button.onClick.AddListener(() =>
                {
                    ShowCardInfoWindow(card);
                });
                var draggable = view.cardView.gameObject.AddComponent<DraggableCard>();
                draggable.Initialize(card.id, OnCardDropped);
                _unusedCardViews.Add(view);
            }
        }

        //---------------------------------------------------------------------
        private void OnCardDropped(string from, string to)
        {
            Debug.Log("OnCardDropped " + from + " " + to);
            // from is the dragged card's id and to is the id of the deck card it was dropped on;
            // dropping a card on itself changes nothing.
            if (from == to)
            {
                return;
            }
            // The unit deck is tried first and the spell deck only if that fails; the views are
            // rebuilt even when neither deck accepted the drop.
            if (!TryDropCard(_unitDeckCards, from, to))
            {
                TryDropCard(_spellDeckCards, from, to);
            }
            RefreshCardViews();
        }

        //---------------------------------------------------------------------
        private bool TryDropCard(List<AppCard> deck, string from, string to)
        {
            // Returns false when the target card is not in this deck, so OnCardDropped can try the
            // other deck.
            var dropTarget = deck.FirstOrDefault(c => c.id == to);
            if (dropTarget == null)
            {
                return false;
            }
            // A card dragged from the unused pile replaces the target, but only when both are
            // units or both are not.
            var drag = _unusedCards.FirstOrDefault(c => c.id == from);
            if (drag != null)
            {
                if (drag.cardTemplate.type == Games.TR.Data.CardType.Unit &&
                    dropTarget.cardTemplate.type != Games.TR.Data.CardType.Unit)
                {
                    return false;
                }
                if (drag.cardTemplate.type != Games.TR.Data.CardType.Unit &&
                    dropTarget.cardTemplate.type == Games.TR.Data.CardType.Unit)
                {
                    return false;
                }
                // Example: deck [A,B,C,D] with unused E dropped on C keeps C's index 2, removes C,
                // inserts E at 2 giving [A,B,E,D], and appends C to the unused pile.
                var targetIndex = deck.IndexOf(dropTarget);
                deck.Remove(dropTarget);
                _unusedCards.Remove(drag);
                deck.Insert(targetIndex, drag);
                _unusedCards.Add(dropTarget);
            }
            else
            {
                // Otherwise the dragged card must be in this same deck; a card dragged from the
                // other deck is not found here, so the drop is refused.
                drag = deck.FirstOrDefault(c => c.id == from);
                if (drag == null)
                {
                    return false;
                }
                // Example: deck [A,B,C,D] with A dropped on C swaps indices 0 and 2, giving
                // [C,B,A,D].
                var dragIndex = deck.IndexOf(drag);
                var dropTargetIndex = deck.IndexOf(dropTarget);
                deck[dragIndex] = dropTarget;
                deck[dropTargetIndex] = drag;
            }
            return true;
        }

        //---------------------------------------------------------------------
        private void ShowCardInfoWindow(AppCard appCard)
        {
            // RefreshCardViews is passed as the upgrade callback so the deck views redraw after an
            // upgrade.
            var window = ModalWindow.Create<CardInfoWindow>("App/UI/CardInfoWindow");
            window.Initialize(appCard, RefreshCardViews);
        }

        //---------------------------------------------------------------------
        public override void Dispose()
        {
            // A second call returns at once; listeners are removed and views disposed before
            // base.Dispose runs.
            if (isDisposed)
            {
                return;
            }
            if (_backButton != null)
            {
                _backButton.onClick.RemoveListener(OnBackButtonClick);
                _backButton = null;
            }
            if (_randomizeButton != null)
            {
                _randomizeButton.onClick.RemoveListener(OnRandomizeButtonClick);
                _randomizeButton = null;
            }
            ClearCardViews();
            _unitDeckCardsContainer = null;
            _spellDeckCardsContainer = null;
            _unusedCardsContainer = null;
            _unitDeckCards.Clear();
            _spellDeckCards.Clear();
            _unusedCards.Clear();
            base.Dispose();
        }
    }
}
