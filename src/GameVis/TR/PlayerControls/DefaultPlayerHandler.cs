/*
 * Handles input while no card is selected. A first-finger touch near one of the player's slots
 * that holds a planned card switches the controller into moving that planned card. A card button
 * press during Battle selects that card. Init must be called after the component is added, because
 * it stores the controller that the base Initialize needs before subscribing to input.
 */
using Framework.GameCore.Data;
using Games.TR.Core;
using Games.TR.Data;
using GameVis.TR.UI;
using System.Linq;

namespace GameVis.TR.PlayerControls
{
    public class DefaultPlayerHandler : PlayerHandler
    {
        
        public DefaultPlayerHandler() : base()
        {
        }

        public void Init(AppPlayerController appPlayerController)
        {
            _appPlayerController = appPlayerController;
            Initialize();
        }

        protected override bool Initialize()
        {
            if(!base.Initialize())
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Only the first finger counts. Touches off the board, far from every slot, or on a slot
        /// with no planned card do nothing.
        /// </summary>
        protected override void OnTouchDown(Gesture gesture)
        {
            if(gesture.fingerIndex > 0)
            {
                return;
            }

            var touchPoint = GetTouchCellPoint();
            if(touchPoint == null)
            {
                return;
            }

            var slotId = FindNearestSlot(touchPoint);
            if(slotId < 0)
            {
                return;
            }

            // Takes the first planned card of any kind whose slot matches.
            var plannedUseCards = _appPlayerController.player.plannedUseCards.Values.FirstOrDefault((p) => p.data.slotId == slotId);
            if(plannedUseCards == null)
            {
                return;
            }

            // go to unit move mode
            _appPlayerController.SetUnitMoveHandler(slotId);
        }

        protected override void OnCardButtonPressed(CardButton cardButton)
        {
            if (this._appPlayerController.gameVisualization.time.battlePhase != BattlePhase.Battle)
            {
                return;
            }
            _appPlayerController.SelectCardButton(cardButton);
        }

        /// <summary>
        /// Returns the nearest slot within distance 6, whether or not it is occupied. Example:
        /// distances 8, 4, 4 give slot 1, because slot 0 is too far and the strict comparison keeps
        /// the earlier slot in a tie. If every slot is farther than 6, it returns -1.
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

            base.Dispose();
        }
    }
}
