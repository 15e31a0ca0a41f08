/*
 * Base for the swappable input handlers. Initialize throws unless a subclass has already stored
 * the controller. It then subscribes the overridable touch and card-button hooks to EasyTouch
 * events and to every card button on the game screen. Dispose removes those subscriptions only if
 * initialization ran. GetTouchCellPoint turns the current pointer position into a board cell by
 * raycasting from the main camera.
 */
using ClientFramework;
using Framework.GameCore.Data;
using GameVis.TR.UI;
using System;
using UnityEngine;

namespace GameVis.TR.PlayerControls
{
    public abstract class PlayerHandler : PumpBehaviour
    {
        protected AppPlayerController _appPlayerController;

        protected PlayerHandler() : base()
        {
        }

        protected override void Awake()
        {
            _dontDestroyOnDispose = true;
        }

        protected override bool Initialize()
        {
            if(_appPlayerController == null)
            {
                throw new Exception();
            }

            if (!base.Initialize())
            {
                return false;
            }

            EasyTouch.On_TouchDown += OnTouchDown;
            EasyTouch.On_TouchUp += OnTouchUp;
            // A release over a UI element reaches the same hook as a release over the scene.
            EasyTouch.On_UIElementTouchUp += OnTouchUp;

            foreach (var cardButton in this._appPlayerController.gameVisualization.gameScreen.cardButtons)
            {
                cardButton.onPointerDownCallback += OnCardButtonPressed;
            }
            return true;
        }

        protected virtual void OnTouchDown(Gesture gesture)
        {            
        }

        protected virtual void OnTouchUp(Gesture gesture)
        {            
        }

        protected virtual void OnCardButtonPressed(CardButton obj) 
        {
        }

        /// <summary>
        /// Hits only colliders on layers 4, 8 and 9 within 500 units. It returns null when nothing
        /// is hit or the hit point maps to no board cell.
        /// </summary>
        protected CellPoint GetTouchCellPoint()
        {
            var touchPos = Input.mousePosition;
            var ray = Camera.main.ScreenPointToRay(touchPos);
            RaycastHit hit;
            if (!Physics.Raycast(ray, out hit, 500f, (1 << 4) | (1 << 8) | (1 << 9)))
            {
                return null;
            }

            var rawPos = _appPlayerController.gameVisualization.Vector3ToPoint(hit.point);
            if (_appPlayerController.gameVisualization.board.GetCell(rawPos) == null)
            {
                return null;
            }

            return rawPos;
        }

        public override void Dispose()
        {
            if(isDisposed)
            {
                return;
            }

            // Subscriptions exist only after a successful Initialize, so only then are they
            // removed. The controller is needed to reach the card buttons, so it is cleared
            // afterwards.
            if (isInitialized)
            {
                EasyTouch.On_TouchDown -= OnTouchDown;
                EasyTouch.On_TouchUp -= OnTouchUp;
                EasyTouch.On_UIElementTouchUp -= OnTouchUp;

                foreach (var cardButton in this._appPlayerController.gameVisualization.gameScreen.cardButtons)
                {
                    cardButton.onPointerDownCallback -= OnCardButtonPressed;
                }
            }
            _appPlayerController = null;

            base.Dispose();
        }
    }
}
