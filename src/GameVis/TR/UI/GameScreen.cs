/*
 * Sets up the in-battle screen. It finds the timer, phase, traffic and menu elements by child
 * name, attaches a ManaPanel and four CardButtons to existing children, and handles surrender from
 * the menu or back button. gameVisualization must be set through the public Initialize before the
 * base setup runs, because the card buttons reach it through this screen. Dispose releases the
 * buttons and the mana panel, removes the menu listener and drops all references.
 */
using System.Collections.Generic;
using ClientFramework.App;
using ClientFramework.UI;
using ClientFramework.UI.Screens;
using ClientFramework.UI.Windows;
using Framework.GameCore;
using Games.TR.Data.Commands;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace GameVis.TR.UI
{
    public class GameScreen : ScreenUIElement
    {
        public ManaPanel manaPanel { get; private set; }
        public GameVisualization gameVisualization { get; private set; }
        
        public TextMeshProUGUI timerText;
        public TextMeshProUGUI battlePhaseText;
        public TextMeshProUGUI trafficText;
        public Button menuButton;

        public List<CardButton> cardButtons = new List<CardButton>();

        public GameScreen()
        {

        }

        public void Initialize(GameVisualization gameVisualization)
        {
            this.gameVisualization = gameVisualization;
            Initialize();
        }

        protected override bool Initialize()
        {
            if(!base.Initialize())
                return false;

            timerText = rectTransform.Find("Time").GetComponent<TextMeshProUGUI>();
            battlePhaseText = rectTransform.Find("BattlePhase").GetComponent<TextMeshProUGUI>();
            trafficText = rectTransform.Find("Traffic").GetComponent<TextMeshProUGUI>();
            menuButton = rectTransform.Find("Menu").GetComponent<Button>();
            menuButton.onClick.AddListener(OnMenuClick);

            var go = rectTransform.Find("Mana").gameObject;
            manaPanel = go.AddComponent<ManaPanel>();
            manaPanel.Initialize(this);

            // The children are named Card1 to Card4, so the loop runs from 1 to 4 inclusive and
            // index 0 of cardButtons holds Card1.
            for (var i = 1; i <= 4; i++)
            {
                go = rectTransform.Find("Card" + i).gameObject;
                var cardView = go.AddComponent<CardButton>();
                cardView.Initialize(this);
                cardButtons.Add(cardView);
            }

            return true;
        }

        /// <summary>
        /// The device back button opens the same surrender prompt as the menu button.
        /// </summary>
        public override void OnNativeBackButton()
        {
            OnMenuClick();
        }

        /// <summary>
        /// Acts only while the game is in the ProcessCommand state. The confirm callback checks
        /// again, because the visualization or state can change while the dialog is open.
        /// </summary>
        private void OnMenuClick()
        {
            if (gameVisualization == null || gameVisualization.state != GameState.ProcessCommand)
                return;

            var window = ClientApplication.instance.ShowYesNoWindow(
                "Surrender?", 
                "Click YES to confirm",
            () =>
                {
                    if (gameVisualization == null || gameVisualization.state != GameState.ProcessCommand)
                        return;

                    var command = new SurrenderGameCommand
                    {
                        playerId = gameVisualization.appPlayerController.player.id
                    };
                    // The surrender turn is sent without a result callback.
                    gameVisualization.SendPlayerTurn(command, null);
                    
                }, null, null, null);
            _massDisposer.AddObject(window);
        }

        public override void Dispose()
        {
            if (isDisposed)
                return;

            foreach (var cardView in cardButtons)
            {
                cardView.Dispose();
            }
            cardButtons.Clear();

            if (menuButton != null)
            {
                menuButton.onClick.RemoveListener(OnMenuClick);
                menuButton = null;
            }

            if (manaPanel != null)
            {
                manaPanel.Dispose();
                manaPanel = null;
            }

            timerText = null;
            battlePhaseText = null;
            trafficText = null;

            gameVisualization = null;

            base.Dispose();
        }
    }
}
