/*
 * Runs the drag-to-use flow shared by card handlers. Init creates markers and starts dragging, and
 * each Update moves the markers to the cell under the touch. Releasing the touch cancels, shows a
 * NoMana effect, or enters a waiting state. While waiting, the cooldown is polled each frame; at
 * zero the card is used, the command is sent and the player controller is disabled. Subclasses
 * supply markers, target resolution and blocked-cell rules through the abstract methods. The
 * waitingForUse and waitingForResponse setters pair each UIBlocker Block with an Unblock.
 */
using System.Collections.Generic;
using Framework.GameCore.Data;
using Games.TR.Core;
using Games.TR.Data;
using Games.TR.Data.Commands;
using Games.TR.Data.Static;
using Games.TR.Data.Static.Actions;
using Games.TR.Data.Static.Entities;
using GameVis.TR.Planning;
using GameVis.TR.UI;
using ClientFramework.UI;
using UnityEngine;

namespace GameVis.TR.PlayerControls
{
    public abstract class UseCardHandler : PlayerHandler
    {
        /// <summary>
        /// Static, so it is loaded once and shared by the markers of every handler.
        /// </summary>
        protected static Material markerMaterial = Resources.Load<Material>("Common/Materials/BlueSemiTransparent");

        protected List<GameObject> _markers = new List<GameObject>();
        /// <summary>
        /// Last touch cell seen by UpdateMarkerPosition; compared with == so markers are only
        /// recomputed when it differs.
        /// </summary>
        private CellPoint _rawDragPoint;
        /// <summary>
        /// Set by the subclass's UpdateTaretPoint; null means no valid target, which hides markers
        /// and cancels use.
        /// </summary>
        protected CellPoint _targetPoint;
        private bool _waitingForUse;
        private bool _waitingForResponse;

        protected bool _markersVisible;
        private UseCardInfoPanel _useCardInfoPanel;

        public Card card { get; protected set; }
        public bool isDragging { get; private set; }

        /// <summary>
        /// The setter acts only on a real change. Leaving the waiting state disposes the cooldown
        /// panel and unblocks the UI. Entering it blocks the UI and, while the card still has
        /// cooldown, creates a UseCardInfoPanel shown 5 units above the target.
        /// </summary>
        public bool waitingForUse
        {
            get { return _waitingForUse; }
            private set
            {
                if (_waitingForUse == value)
                    return;

                if (_waitingForUse)
                {
                    if (_useCardInfoPanel != null)
                    {
                        _useCardInfoPanel.Dispose();
                        _useCardInfoPanel = null;
                    }
                    UIBlocker.instance.Unblock(this);
                }
                _waitingForUse = value;
                if (_waitingForUse)
                {
                    UIBlocker.instance.Block(this);
                    if (card.cooldown > 0)
                    {
                        var viewData = _appPlayerController.gameVisualization.staticGameViewData.cards[card.template.viewDataId];
                        // _targetPoint is non-null here because TryUseCard only sets waitingForUse
                        // after checking it.
                        var pos = _appPlayerController.gameVisualization.PointToVector3(_targetPoint) +
                                  new Vector3(0f, 5f, 0f);
                        _useCardInfoPanel = UIElement.Create<UseCardInfoPanel>("Game/UI/UseCardInfoPanel", null, true, true);
                        _useCardInfoPanel.Initialize(card, viewData);
                        _useCardInfoPanel.rectTransform.position = RectTransformUtility.WorldToScreenPoint(Camera.main, pos);
                    }
                }
            }
        }

        public bool waitingForResponse
        {
            get { return _waitingForResponse; }
            private set
            {
                if (_waitingForResponse == value)
                    return;

                if (_waitingForResponse)
                    UIBlocker.instance.Unblock(this);
                _waitingForResponse = value;
                if (_waitingForResponse)
                    UIBlocker.instance.Block(this);
            }
        }

        protected UseCardHandler()
        {
        }

        /// <summary>
        /// Must run before the handler is used, since Initialize calls CreateMarker, which reads
        /// card and the controller.
        /// </summary>
        public void Init(Card card, AppPlayerController appPlayerController)
        {
            this.card = card;

            _appPlayerController = appPlayerController;
            Initialize();
        }

        protected override bool Initialize()
        {
            if (!base.Initialize())
                return false;
            
            // Markers are created before dragging starts, so the first UpdateMarkerPosition has
            // objects to place.
            CreateMarker();
            isDragging = true;
            UpdateMarkerPosition();

            return true;
        }

        /// <summary>
        /// When the cooldown reaches 0 while waiting, UseCard runs; it clears waitingForUse, so it
        /// fires only once.
        /// </summary>
        protected override void Update()
        {
            if (isDragging)
            {
                UpdateMarkerPosition();
            }

            if (waitingForUse)
            {
                if (_useCardInfoPanel != null)
                {
                    _useCardInfoPanel.UpdateCooldown(card.cooldown);
                }
                if (card.cooldown == 0)
                {
                    UseCard();
                }
            }
        }

        /// <summary>
        /// Only the first finger counts. Markers are gone after a cancelled or NoMana drop, so a
        /// new touch rebuilds them and restarts dragging.
        /// </summary>
        protected override void OnTouchDown(Gesture gesture)
        {
            if (gesture.fingerIndex > 0)
                return;

            if (_markers.Count == 0)
            {
                CreateMarker();
                UpdateMarkerPosition();
                isDragging = true;
            }
        }

        /// <summary>
        /// Only a release of the first finger during a drag ends it. TryUseCard rereads the drop
        /// cell instead of reusing the last drag update.
        /// </summary>
        protected override void OnTouchUp(Gesture gesture)
        {
            if (!isDragging)
                return;

            if (gesture.fingerIndex > 0)
                return;
            
            isDragging = false;
            TryUseCard();
        }

        /// <summary>
        /// Card buttons are ignored outside the Battle phase; otherwise selection passes to the
        /// controller.
        /// </summary>
        protected override void OnCardButtonPressed(CardButton cardButton)
        {
            if (_appPlayerController.gameVisualization.time.battlePhase != BattlePhase.Battle)
                return;

            _appPlayerController.SelectCardButton(cardButton);
        }

        /// <summary>
        /// With smooth true, active markers get a DelayedDestroy with time 1, while inactive ones
        /// are destroyed at once. The list is cleared either way, so later calls see no markers.
        /// </summary>
        protected void DestroyMarker(bool smooth)
        {
            foreach (var markerEntity in _markers)
            {
                if (smooth && markerEntity.activeSelf)
                {
                    var comp = markerEntity.AddComponent<DelayedDestroy>();
                    comp.time = 1f;
                }
                else
                {
                    Object.Destroy(markerEntity);
                }
            }
            _markers.Clear();
        }

        protected abstract void CreateMarker();
        protected abstract void UpdateTaretPoint(CellPoint rawPoint);
        protected abstract bool IsCellBlocked(CellPoint point);

        /// <summary>
        /// Returns early when the touch cell is unchanged. For Hit cards only the target cell is
        /// used. Other cards ask FindUnitPlaces for as many places as there are markers around the
        /// target, skipping cells IsCellBlocked rejects.
        /// </summary>
        private void UpdateMarkerPosition()
        {
            var rawPoint = GetTouchCellPoint();

            if (_rawDragPoint == rawPoint)
                return;

            _rawDragPoint = rawPoint;
            UpdateTaretPoint(rawPoint);
            _markersVisible = _targetPoint != null;

            if (_markersVisible)
            {
                List<CellPoint> positions;
                if (card.template.actionTemplate.type == EntityActionType.Hit)
                {
                    positions = new List<CellPoint> {_targetPoint.MakeClone()};
                }
                else
                {
                    positions = PathUtils.FindUnitPlaces(_targetPoint, _markers.Count, IsCellBlocked);
                }
                // Only markers with a returned position are moved and activated.
                for (var i = 0; i < positions.Count; i++)
                {
                    var markerEntity = _markers[i];
                    markerEntity.transform.position = _appPlayerController.gameVisualization.PointToVector3(positions[i]);
                    markerEntity.SetActive(true);
                }
            }
            else
            {
                foreach (var markerEntity in _markers)
                {
                    markerEntity.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Resolves the target from the current touch, and with no target the markers are dropped.
        /// A cooldown above 1 shows the NoMana text 5 units above the target and drops the markers.
        /// A cooldown of 0 or 1 enters the waiting state instead, and Update uses the card once the
        /// cooldown is 0.
        /// </summary>
        private void TryUseCard()
        {
            var rawPoint = GetTouchCellPoint();
            UpdateTaretPoint(rawPoint);
            if (_targetPoint == null)
            {
                DestroyMarker(false);
                return;
            }

            if (card.cooldown > 1)
            {
                var textEffect = _appPlayerController.gameVisualization.ShowTextEffect(new TextEffectDescription
                    {effectId = "NoMana", lifetime = 1f});
                var entityPos = _appPlayerController.gameVisualization.PointToVector3(_targetPoint) + new Vector3(0f, 5f, 0f);
                textEffect.rectTransform.position = RectTransformUtility.WorldToScreenPoint(Camera.main, entityPos);
                DestroyMarker(false);
                return;
            }

            waitingForUse = true;
        }

        /// <summary>
        /// Order matters. Leaving waitingForUse unblocks the UI and removes the panel, and the
        /// markers fade through DelayedDestroy. Then waitingForResponse blocks the UI again until
        /// OnPlayerTurnResult clears it.
        /// </summary>
        private void UseCard()
        {
            waitingForUse = false;
            DestroyMarker(true);
            waitingForResponse = true;
            SendUseCardCommand();
            _appPlayerController.Disable();
        }



        /// <summary>
        /// Sends a UseSpellCardCommand with the player id, the card template id and the target
        /// point. The callback ends the response wait whether or not the turn succeeded.
        /// </summary>
        protected virtual void SendUseCardCommand()
        {
            var command = new UseSpellCardCommand
            {
                playerId = _appPlayerController.player.id,
                card = card.template.id,
                pos = _targetPoint
            };
            _appPlayerController.gameVisualization.SendPlayerTurn(command, OnPlayerTurnResult);
        }


        private void OnPlayerTurnResult(bool success)
        {
            waitingForResponse = false;
        }

        /// <summary>
        /// Clearing both waiting flags through their setters releases any UIBlocker hold and the
        /// info panel; then the markers are destroyed at once.
        /// </summary>
        public override void Dispose()
        {
            if (isDisposed)
                return;

            waitingForUse = false;
            waitingForResponse = false;
            DestroyMarker(false);
            card = null;

            base.Dispose();
        }
    }
}
