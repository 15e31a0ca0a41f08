/*
 * Marks a deck card view as a drop target: when a dragged card is released over it, it writes its
 * own card id into that DraggableCard, which then reports the drop from its end-drag handler.
 */
using ClientFramework;
using UnityEngine;
using UnityEngine.EventSystems;

namespace App.Home
{
    public class CardDropSlot : PumpBehaviour, IDropHandler
    {
        private string _cardId;
        //---------------------------------------------------------------------
        public CardDropSlot()
        {
        }

        //---------------------------------------------------------------------
        public void Initialize(string cardId)
        {
            _cardId = cardId;
            Initialize();
        }

        #region IDropHandler

        //---------------------------------------------------------------------
        public void OnDrop(PointerEventData eventData)
        {
            // Objects with no DraggableCard on themselves or a parent are ignored.
            var dragged = eventData.pointerDrag.GetComponentInParent<DraggableCard>();
            if (dragged == null)
            {
                return;
            }
            dragged.dropCardId = _cardId;
        }

        #endregion
    }
}
