/*
 * Lets the player drag one planned unit card to another of their slots. While active, it moves the
 * card's units to the pointer's cell each frame. On release it either cancels back to the default
 * handler or sends a MovePlannedUnitCommand for the nearest other slot. The UI is blocked through
 * waitingForResponse while that command is pending, and the result callback returns control to the
 * default handler whatever the outcome. Dispose runs whenever the controller replaces this
 * handler; it puts the units back at their starting slot and reactivates the card view.
 */
using Framework.GameCore.Data;
using Games.TR.Core;
using Games.TR.Data.Commands;
using GameVis.TR.Planning;
using System.Linq;
using UnityEngine;

namespace GameVis.TR.PlayerControls
{
    public class UnitMoveHandler : PlayerHandler
    {
        /// <summary>
        /// The slot the card started in, used by Dispose to restore its position.
        /// </summary>
        public int slotId { get; private set; }
        private PlannedUseUnitCardView _plannedUseCardView;
        
        private bool _waitingForResponse = false;
        public bool waitingForResponse
        {
            get
            {
                return _waitingForResponse;
            }
            // Block and Unblock are called only when the value changes, so each Block is paired
            // with exactly one Unblock.
            private set
            {
                if(_waitingForResponse == value)
                {
                    return;
                }

                if(_waitingForResponse)
                {
                    ClientFramework.UI.UIBlocker.instance.Unblock(this);
                }

                _waitingForResponse = value;

                if (_waitingForResponse)
                {
                    ClientFramework.UI.UIBlocker.instance.Block(this);
                }                               
            }
        }

        public UnitMoveHandler() : base()
        {
        }

        public void Init(int slotId, AppPlayerController appPlayerController)
        {
            this.slotId = slotId;
            _appPlayerController = appPlayerController;
            Initialize();
        }

        protected override bool Initialize()
        {
            if(!base.Initialize())
            {
                return false;
            }

            // First throws if the slot has no planned card, and the cast throws unless that card
            // has a unit view.
            _plannedUseCardView = (PlannedUseUnitCardView)_appPlayerController.player.plannedUseCards.Values.First((c)=> c.data.slotId == slotId);

            UpdatePlannedUseCardPosition();

            return true;
        }

        /// <summary>
        /// Follows the pointer every frame, not only on touch events. The card view's object is
        /// switched off while the pointer is off the board.
        /// </summary>
        protected override void Update()
        {
            UpdatePlannedUseCardPosition();
        }

        protected override void OnTouchUp(Gesture gesture)
        {
            if (gesture.fingerIndex > 0)
            {
                return;
            }

            var touchPoint = GetTouchCellPoint();
            var newSlotId = touchPoint == null ? -1 : FindNearestSlot(touchPoint);
            // Dropping off the board, off-slot or on the same slot cancels the move; Dispose puts
            // the units back.
            if (newSlotId < 0 || newSlotId == _plannedUseCardView.data.slotId)
            {
                // back to default control
                _appPlayerController.SetDefaultPlayerHandler();
                return;
            }

            // The UI stays blocked until OnPlayerTurnResult or Dispose clears the flag.
            waitingForResponse = true;
            SendUseCardCommand(newSlotId);
        }

        protected virtual void SendUseCardCommand(int slotId)
        {
            MovePlannedUnitCommand command = new MovePlannedUnitCommand()
            {
                playerId = _appPlayerController.player.id,
                plannedCardId = _plannedUseCardView.data.id,
                slotId = slotId
            };
            _appPlayerController.gameVisualization.SendPlayerTurn(command, OnPlayerTurnResult);
        }

        /// <summary>
        /// The success flag is not read. Switching to the default handler disposes this one, which
        /// moves the units back to the starting slot.
        /// </summary>
        private void OnPlayerTurnResult(bool success)
        {
            waitingForResponse = false;
            _appPlayerController.SetDefaultPlayerHandler();
        }

        private void UpdatePlannedUseCardPosition()
        {
            var touchPoint = GetTouchCellPoint();
            if (touchPoint != null)
            {
                _plannedUseCardView.gameObject.SetActive(true);
                _plannedUseCardView.SetPosition(touchPoint);
            }
            else
            {
                _plannedUseCardView.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Same rule as DefaultPlayerHandler.FindNearestSlot: the nearest slot within distance 6,
        /// the earlier slot on a tie, or -1 when none is that close.
        /// </summary>
        private int FindNearestSlot(CellPoint rawPos)
        {
            // select the valid best distance
            int freeSlot = -1;
            int freeSlotDistance = 0;
            for (int s = 0; s < this._appPlayerController.gameVisualization.slots.slotsPerPlayer; s++)
            {
                var d = PathUtils.GetDistance(rawPos, this._appPlayerController.gameVisualization.slots.slotsByPlayers[this._appPlayerController.player.id][s]);
                if (d > 6)
                {
                    continue;
                }

                if (freeSlot < 0 || d < freeSlotDistance)
                {
                    freeSlotDistance = d;
                    freeSlot = s;
                }
            }

            return freeSlot;
        }

        public override void Dispose()
        {
            if(this.isDisposed)
            {
                return;
            }

            // Clearing the flag releases the UI block if this handler is disposed while a request
            // is still pending.
            waitingForResponse = false;

            if(_plannedUseCardView != null)
            {
                // Must run before base.Dispose, which clears _appPlayerController.
                CellPoint originalPos = this._appPlayerController.gameVisualization.slots.slotsByPlayers[this._appPlayerController.player.id][slotId];
                _plannedUseCardView.SetPosition(originalPos);
                _plannedUseCardView.gameObject.SetActive(true);
                _plannedUseCardView = null;
            }

            base.Dispose();
        }
    }
}
