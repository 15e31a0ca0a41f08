/*
 * Shows the end-of-battle modal. Initialize looks up the child texts, the button and the hero
 * containers by path. Init then fills them from a BattleResult as seen by the local player's team.
 * The team A fields show the local team's score, and the team B fields show the opponent team
 * found through MagicNumbers.GetOpponentTeamId. The OK button calls Dispose, which releases the
 * hero views, detaches the listener and invokes onClose. Initialize must run before Init, because
 * Init writes to the components it finds.
 */
using System;
using System.Collections.Generic;
using App.Data.Rewards;
using Games.TR.Data;
using Games.TR.Data.Static;
using ClientFramework.App;
using ClientFramework.UI.Windows;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace GameVis.TR.UI
{
    public class BattleResultWindow : ModalWindow
    {
        private TextMeshProUGUI _resultText;
        private TextMeshProUGUI _endReasonText;
        private Button _okButton;

        /// <summary>
        /// Invoked from Dispose and then cleared, so every way of closing the window reports back
        /// to the caller.
        /// </summary>
        private Action _onClose;
        private TextMeshProUGUI _teamAScoreText;
        private TextMeshProUGUI _teamBScoreText;
        private RectTransform _playerAHeroesContainer;
        private RectTransform _playerBHeroesContainer;
        private readonly List<PlayerCardView> _playerAHeroes = new List<PlayerCardView>();
        private readonly List<PlayerCardView> _playerBHeroes = new List<PlayerCardView>();


        public BattleResultWindow()
        {
        }

        protected override bool Initialize()
        {
            if (!base.Initialize())
                return false;

            // Transform.Find returns null for a missing path, so GetComponent would throw; the
            // prefab must contain every child named here.
            _resultText = rectTransform.Find("Result").GetComponent<TextMeshProUGUI>();
            _endReasonText = rectTransform.Find("EndReason").GetComponent<TextMeshProUGUI>();
            _okButton = rectTransform.Find("OkButton").GetComponent<Button>();
            // Dispose is both the click handler and the close path, and it removes this listener
            // itself.
            _okButton.onClick.AddListener(Dispose);
            _teamAScoreText = rectTransform.Find("TeamA/Score").GetComponent<TextMeshProUGUI>();
            _teamBScoreText = rectTransform.Find("TeamB/Score").GetComponent<TextMeshProUGUI>();
            _playerAHeroesContainer = rectTransform.Find("TeamA/Heroes").GetComponent<RectTransform>();
            _playerBHeroesContainer = rectTransform.Find("TeamB/Heroes").GetComponent<RectTransform>();

            return true;
        }

        public void Init(BattleResult battleResult, GameVisualization gameVisualization, RewardData chestReward,
            bool isGoldChest, Action onClose)
        {
            _onClose = onClose;
            var borderImage = rectTransform.GetComponent<Image>();
            // A winnerTeam of 0 means a draw; otherwise the result depends on whether it matches
            // the local teamId. The border is blue for a draw, green for a win and red for a loss,
            // each at alpha 128.
            if (battleResult.winnerTeam == 0)
            {
                _resultText.text = "Draw";
                borderImage.color = new Color32(64, 64, 192, 128);
            }
            else if (battleResult.winnerTeam == gameVisualization.appPlayerController.player.teamId)
            {
                _resultText.text = "You win!";
                borderImage.color = new Color32(64, 192, 64, 128);
            }
            else
            {
                borderImage.color = new Color32(192, 64, 64, 128);
                _resultText.text = "You lose";
            }

            _endReasonText.text = "End reason: " + battleResult.reason;

            _teamAScoreText.text = battleResult.teamScores[gameVisualization.appPlayerController.player.teamId].ToString();
            _teamBScoreText.text = battleResult.teamScores[MagicNumbers.GetOpponentTeamId(gameVisualization.appPlayerController.player.teamId)].ToString();

            // Three card views are created in each team container and kept in the lists so Dispose
            // can release them.
            for (var i = 0; i < 3; i++)
            {
                var playerCardView = PlayerCardView.Create(_playerAHeroesContainer);
                _playerAHeroes.Add(playerCardView);
                playerCardView = PlayerCardView.Create(_playerBHeroesContainer);
                _playerBHeroes.Add(playerCardView);
            }
            _okButton.gameObject.SetActive(true);
        }

        /// <summary>
        /// The isDisposed guard stops repeat calls, so onClose fires at most once.
        /// </summary>
        public override void Dispose()
        {
            if (isDisposed)
                return;

            foreach (var view in _playerAHeroes)
            {
                view.Dispose();
            }
            _playerAHeroes.Clear();
            _playerAHeroesContainer = null;

            foreach (var view in _playerBHeroes)
            {
                view.Dispose();
            }
            _playerBHeroes.Clear();
            _playerBHeroesContainer = null;

            if (_okButton != null)
            {
                _okButton.onClick.RemoveListener(Dispose);
                _okButton = null;
            }

            if (_onClose != null)
            {
                _onClose();
                _onClose = null;
            }

            _resultText = null;
            _endReasonText = null;

            base.Dispose();
        }
    }
}
