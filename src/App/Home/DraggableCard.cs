/*
 * Lets a card view be dragged across the screen and reports which card it was dropped on. Dragging
 * lifts the view to the top UI layer and stops it blocking raycasts, so the CardDropSlot under the
 * pointer receives the drop and sets dropCardId. On release the view returns to its old parent and
 * position, and the callback gets the dragged and target card ids.
 */
using System;
using ClientFramework;
using ClientFramework.UI;
using UnityEngine;
using UnityEngine.EventSystems;

namespace App.Home
{
    public class DraggableCard : PumpBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        private CanvasGroup _canvasGroup;
        private Transform _startParent;
        private Vector3 _startPosition;
        private Action<string,string> _onDropCallback;
        public string _cardId;
        public string dropCardId;
        //---------------------------------------------------------------------
        public DraggableCard()
        {
        }

        //---------------------------------------------------------------------
        public void Initialize(string cardId, Action<string,string> onDropCallback)
        {
            _cardId = cardId;
            _onDropCallback = onDropCallback;
            _dontDestroyOnDispose = true;
            Initialize();
        }

        //---------------------------------------------------------------------
        protected override bool Initialize()
        {
            if (!base.Initialize())
            {
                return false;
            }
            // An existing CanvasGroup is reused, otherwise one is added; raycasts are blocked
            // while idle so the card can be pressed and dragged.
            _canvasGroup = gameObject.GetComponent<CanvasGroup>();
            if (_canvasGroup == null)
            {
                _canvasGroup = gameObject.AddComponent<CanvasGroup>();
            }
            _canvasGroup.interactable = true;
            _canvasGroup.blocksRaycasts = true;
            return true;
        }

        #region IBeginDragHandler

        //---------------------------------------------------------------------
        public void OnBeginDrag(PointerEventData eventData)
        {
            _canvasGroup.blocksRaycasts = false;
            _startParent = transform.parent;
            _startPosition = transform.localPosition;
            // Clearing the previous target makes a release over empty space report nothing.
            dropCardId = null;
            // Reparenting keeps the view drawn above the other cards while it moves; the old
            // parent and local position are saved just before so they can be restored.
            transform.SetParent(AppUI.instance.GetLayer(AppUI.Layers.AboveAll), false);
        }

        #endregion

        #region IDragHandler

        //---------------------------------------------------------------------
        public void OnDrag(PointerEventData eventData)
        {
            transform.position = Input.mousePosition;
        }

        #endregion

        #region IEndDragHandler

        //---------------------------------------------------------------------
        public void OnEndDrag(PointerEventData eventData)
        {
            // Skips the restore if the view was disposed during the drag.
            if (isDisposed)
            {
                return;
            }
            _canvasGroup.blocksRaycasts = true;
            transform.SetParent(_startParent, false);
            _startParent = null;
            transform.localPosition = _startPosition;
            // The callback runs last, after the view is back in place, because the screen's
            // handler rebuilds all card views.
            if (_onDropCallback != null && dropCardId != null)
            {
                _onDropCallback(_cardId, dropCardId);
            }
        }

        #endregion

        #region Disposable

        //---------------------------------------------------------------------
        public override void Dispose()
        {
            if (isDisposed)
            {
                return;
            }
            _startParent = null;
            _onDropCallback = null;
            base.Dispose();
        }

        #endregion
    }
}
