/*
 * Drives the local player's input by keeping one active PlayerHandler component on the same game
 * object and swapping it as the player selects cards or grabs planned units. It also shows floor
 * tiles over the player's planning slots. The selectedCardButton setter moves the highlight and
 * picks the handler: a use-card handler for a selected card, or the default handler when the
 * selection is cleared. The public Initialize receives the player and visualization and must run
 * first; the protected one then builds the slot tiles and starts in the default handler.
 * OnBattlePhaseChanged resets the selection, reassigns spell cards to buttons and shows the slots
 * only in the planning phases.
 */
using ClientFramework;
using Framework.GameCore.Data;
using Games.TR.Data;
using Games.TR.Data.Commands;
using GameVis.TR.UI;
using System.Collections.Generic;
using UnityEngine;

namespace GameVis.TR.PlayerControls
{
    public class AppPlayerController : PumpBehaviour
    {
        // the selected card button from center list of cards
        private CardButton _selectedCardButton;
        // current player logic handler: run card usage process (select a card, its position etc..)
        private PlayerHandler _playerHandler;

        // slots management
        private bool _slotsVisible = false;
        private List<GameObject> _slotViews = new List<GameObject>();

        public AppPlayerController() : base()
        {
        }

        public Player player { get; private set; }
        public GameVisualization gameVisualization { get; private set; }        

        // selected card from the deck:
        public CardButton selectedCardButton
        {
            get
            {
                return _selectedCardButton;
            }
            private set
            {
                if(_selectedCardButton == value)
                {
                    return;
                }

                if(_selectedCardButton != null)
                {
                    _selectedCardButton.ShowHighlight(false);
                }

                _selectedCardButton = value;

                if (_selectedCardButton != null)
                {
                    _selectedCardButton.ShowHighlight(true);
                    SetCardPlayerHandler(_selectedCardButton.card);
                }
                else
                {
                    SetDefaultPlayerHandler();
                }
            }
        }        

        /// <summary>
        /// The player and visualization must be stored before the protected Initialize runs, since
        /// it reads both. A second call after initialization is ignored.
        /// </summary>
        public void Initialize(Player player, GameVisualization gameVisualization)
        {
            if (isInitialized)
            {
                return;
            }
            this.player = player;
            this.gameVisualization = gameVisualization;

            Initialize();
        }

        protected override bool Initialize()
        {
            if(!base.Initialize())
            {
                return false;
            }

            // slots
            var playerSlots = this.gameVisualization.slots.slotsByPlayers[this.player.id];
            foreach (var c in playerSlots)
            {
                var slotView = CreateSlotView(3, this.gameVisualization.PointToVector3(c));
                _slotViews.Add(slotView);
            }
            // deck
            SetDefaultPlayerHandler();
            ShowSlots(this.gameVisualization.time.battlePhase == BattlePhase.Planning || this.gameVisualization.time.battlePhase == BattlePhase.Planning2);

            return true;
        }

        /// <summary>
        /// Selections outside the Battle phase are ignored.
        /// </summary>
        public void SelectCardButton(CardButton cardButton)
        {
            if (this.gameVisualization.time.battlePhase != BattlePhase.Battle)
            {
                return;
            }            
            selectedCardButton = cardButton;
        }

        /// <summary>
        /// An existing default handler is kept as it is. Any other handler is disposed before a new
        /// default one is added. Init stores this controller and then initializes the handler,
        /// which throws without it.
        /// </summary>
        public void SetDefaultPlayerHandler()
        {
            // clear old handler
            if (this._playerHandler != null)
            {
                if(this._playerHandler is DefaultPlayerHandler)
                {
                    return;
                }

                this._playerHandler.Dispose();
                this._playerHandler = null;
            }

            // create
            var handler = this.gameObject.AddComponent<DefaultPlayerHandler>();
            handler.Init(this);
            this._playerHandler = handler;
        }

        /// <summary>
        /// The card argument only decides whether the current handler can stay. The new handler is
        /// built from _selectedCardButton's card, so that field must already be set, as the setter
        /// does. Spell cards get the spell handler; every other card type gets the unit handler.
        /// </summary>
        public void SetCardPlayerHandler(Card card)
        {
            // replace current handler by card handler
            if (this._playerHandler != null)
            {
                var handler = this._playerHandler as UseCardHandler;
                if (handler != null && handler.card == card)
                {
                    return;
                }

                this._playerHandler.Dispose();
                this._playerHandler = null;
            }

            UseCardHandler newHandler = null;
            // create using default unit move handler
            if(this._selectedCardButton.card.template.type == CardType.Spell)
            {
                newHandler = this.gameObject.AddComponent<SpellUseCardHandler>();
            }
            else
            {
                newHandler = this.gameObject.AddComponent<UnitUseCardHandler>();
            }
            
            newHandler.Init(this._selectedCardButton.card, this);
            this._playerHandler = newHandler;
        }

        /// <summary>
        /// A move handler already working on the same slot is kept. Otherwise the current handler
        /// is disposed and replaced.
        /// </summary>
        public void SetUnitMoveHandler(int slotId)
        {
            // replace current handler by card handler
            if (this._playerHandler != null)
            {
                var handler = this._playerHandler as UnitMoveHandler;
                if (handler != null && handler.slotId == slotId)
                {
                    return;
                }

                this._playerHandler.Dispose();
                this._playerHandler = null;
            }

            var newHandler = this.gameObject.AddComponent<UnitMoveHandler>();
            newHandler.Init(slotId, this);
            this._playerHandler = newHandler;
        }

        public void Disable()
        {
            selectedCardButton = null;
        }

        public void OnBattlePhaseChanged()
        {
            selectedCardButton = null;
            // Clearing the selection swaps handlers only when a card was selected. This call also
            // ends a unit move or other handler still active when the phase changed.
            SetDefaultPlayerHandler();

            // Refresh CARDS 
            int i = 0;
            // Spell cards are handed to buttons in the dictionary's enumeration order, one per
            // button. The loop stops once every button has a card, and buttons past the last spell
            // card keep what they had.
            foreach (var spellCard in player.spellCards.Values)
            {
                var spellCardButton = this.gameVisualization.gameScreen.cardButtons[i];
                spellCardButton.SetCard(i < player.spellCards.Count ? spellCard : null);

                i++;
                if(i >= this.gameVisualization.gameScreen.cardButtons.Count)
                {
                    break;
                }
            }

            // SLOTS
            ShowSlots(this.gameVisualization.time.battlePhase == BattlePhase.Planning || this.gameVisualization.time.battlePhase == BattlePhase.Planning2);            
        }

        /// <summary>
        /// Builds a flat cube size wide, 0.1 high and size deep at pos. Initialize passes 3, giving
        /// a 3 by 3 tile.
        /// </summary>
        private GameObject CreateSlotView(int size, Vector3 pos)
        {
            var floorTile = GameObject.CreatePrimitive(PrimitiveType.Cube);
            floorTile.transform.localScale = new Vector3(size, 0.1f, size);
            floorTile.transform.position = pos;
            return floorTile;
        }
        public void ShowSlots(bool show)
        {
            // Does nothing when the requested state matches the recorded one.
            if(_slotsVisible == show)
            {
                return;
            }

            _slotsVisible = show;
            foreach (var floorTile in _slotViews)
            {
                floorTile.SetActive(_slotsVisible);
            }
        }

        public override void Dispose()
        {
            if (this.isDisposed)
            {
                return;
            }

            // If a card was selected, clearing it swaps in a default handler, which the next step
            // disposes.
            selectedCardButton = null;
            // current player logic handler: run card usage process (select a card, its position etc..)
            if (_playerHandler != null)
            {
                _playerHandler.Dispose();
                _playerHandler = null;
            }

            foreach (var floorTile in _slotViews)
            {
                GameObject.Destroy(floorTile);
            }
            _slotViews.Clear();            

            // Both references are dropped only after the handler and tiles are released, since
            // releasing the handler reads the visualization.
            this.gameVisualization = null;
            this.player = null;

            base.Dispose();
        }
    }
}
