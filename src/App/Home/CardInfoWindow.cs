/*
 * Shows a modal window for one card with its name, description, a card view, a list of stats and
 * an upgrade button. Initialize(appCard, callback) fills everything and can be called again on the
 * same window, so it first disposes the previous stat views and card view. Stats come from the
 * card's template: a cooldown for any card, then unit stats for spawn actions that spawn units, or
 * hit stats for hit actions. Upgrading asks for confirmation and waits for the server. It then
 * upgrades the card locally, calls the caller's callback and rebuilds the window.
 */
using System;
using System.Collections.Generic;
using App.Users;
using ClientFramework.App;
using ClientFramework.UI;
using ClientFramework.UI.Windows;
using Games.TR.Data;
using Games.TR.Data.Static;
using Games.TR.Data.Static.Actions;
using Games.TR.Data.Static.Entities;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace App.Home
{
    public class CardInfoWindow : ModalWindow
    {
        private AppCard _appCard;
        private Button _backButton;
        private Button _upgradeButton;
        private TextMeshProUGUI _cardName;
        private TextMeshProUGUI _cardDescription;
        private RectTransform _cardViewContainer;
        private AppCardView _appCardView;
        private RectTransform _parametersContainer1;
        private RectTransform _parametersContainer2;
        private List<SimpleParameterView> _parameters = new List<SimpleParameterView>();
        private Action _onUpgradeCallback;
        //---------------------------------------------------------------------
        public CardInfoWindow()
        {
        }

        //---------------------------------------------------------------------
        public void Initialize(AppCard appCard, Action onUpgradeCallback)
        {
            _appCard = appCard;
            _onUpgradeCallback = onUpgradeCallback;
            // The parameterless Initialize finds the buttons and containers, so it runs before
            // they are used below.
            Initialize();
            // Clearing the previous stats keeps a repeat call after an upgrade from listing every
            // stat twice.
            foreach (var param in _parameters)
            {
                param.Dispose();
            }
            _parameters.Clear();
            var cardTemplate = _appCard.cardTemplate;
            var viewData = TRApplication.instance.staticGameViewData.cards[cardTemplate.viewDataId];
            // The next level is the cardLevels entry after the current one, or null once level has
            // reached maxLevel.
            var nextLevel = appCard.level < appCard.template.maxLevel ?
                appCard.template.cardLevels[appCard.level + 1] : null;
            // The upgrade button shows only when a next level exists and expPoints is at least its
            // expRequired; equal values count as enough.
            _upgradeButton.gameObject.SetActive(nextLevel != null && !(_appCard.expPoints < nextLevel.expRequired));
            _cardName.text = viewData.name;
            _cardDescription.text = viewData.description;
            if (_appCardView != null)
            {
                _appCardView.Dispose();
                _appCardView = null;
            }
            _appCardView = AppCardView.Create(_appCard, _cardViewContainer);
            if (_appCard.cardTemplate.cooldown > 0)
            {
                // The stored cooldown is scaled by 0.1 and printed with two decimals, so 15 shows
                // as "1.50".
                AddParameter("Cooldown", (_appCard.cardTemplate.cooldown * 0.1f).ToString("F"));
            }
            // Only spawn and hit actions add more stats; any other action type shows at most the
            // cooldown.
            switch (cardTemplate.actionTemplate.type)
            {
                case EntityActionType.Spawn:
                    {
                        AddSpawnCardParameters();
                        break;
                    }
                case EntityActionType.Hit:
                    {
                        AddHitCardParameters();
                        break;
                    }
            }
        }

        #region UI

        //---------------------------------------------------------------------
        protected override bool Initialize()
        {
            if (!base.Initialize())
            {
                return false;
            }
            _backButton = rectTransform.Find("BackButton").GetComponent<Button>();
            _backButton.onClick.AddListener(OnBackButtonClick);
            _upgradeButton = rectTransform.Find("Info/Buttons/UpgradeButton").GetComponent<Button>();
            _upgradeButton.onClick.AddListener(OnUpgradeButtonClick);
            _cardName = rectTransform.Find("Name").GetComponent<TextMeshProUGUI>();
            _cardDescription = rectTransform.Find("Info/Text").GetComponent<TextMeshProUGUI>();
            _cardViewContainer = rectTransform.Find("Info/Image").GetComponent<RectTransform>();
            _parametersContainer1 = rectTransform.Find("Params/1").GetComponent<RectTransform>();
            _parametersContainer2 = rectTransform.Find("Params/2").GetComponent<RectTransform>();
            return true;
        }

        //---------------------------------------------------------------------
        private void AddSpawnCardParameters()
        {
            var spawnActionTemplate = (SpawnActionTemplate)_appCard.cardTemplate.actionTemplate;
            var entityTemplate = TRApplication.instance.staticGameData.entityTemplates[spawnActionTemplate.entityTemplate];
            // Spawned entities of other types add no stats.
            if (entityTemplate.type == EntityType.Unit)
            {
                AddUnitParameter(spawnActionTemplate);
            }
        }

        //---------------------------------------------------------------------
        private void AddUnitParameter(SpawnActionTemplate spawnActionTemplate)
        {
            var entityTemplate = TRApplication.instance.staticGameData.entityTemplates[spawnActionTemplate.entityTemplate];
            var unitTemplate = (UnitEntityTemplate)entityTemplate;
            AddParameter("Hitpoints", unitTemplate.hitpoints.ToString());
            // The hit stats, sight range included, appear only for units that have a hit.
            if (unitTemplate.hit != null)
            {
                // DPS is hit hitpoints divided by hitCooldown, times 10; for 30 and 15 it shows
                // "20.00".
                AddParameter("DPS", (((float)unitTemplate.hit.hitpoints) / ((float)unitTemplate.hitCooldown) * 10f).ToString("F"));
                AddParameter("Hit power", unitTemplate.hit.hitpoints.ToString());
                AddParameter("Hit type", unitTemplate.hit.hitType.ToString());
                AddParameter("Hit range", unitTemplate.hitRange.ToString());
                if (unitTemplate.hit.hitType == HitType.Splash)
                {
                    AddParameter("Hit area", unitTemplate.hit.areaSize.ToString());
                }
                AddParameter("Sight range", unitTemplate.sightRange.ToString());
            }
            // Speed is 10 divided by moveStepDuration, so 4 shows as "2.50"; the check skips a
            // zero or negative step duration and so never divides by zero.
            if (unitTemplate.moveStepDuration > 0)
            {
                AddParameter("Move speed", (10f / unitTemplate.moveStepDuration).ToString("F"));
            }
            AddParameter("Size", unitTemplate.size.ToString());
            // Amount is listed only when more than one entity is spawned.
            if (spawnActionTemplate.amount > 1)
            {
                AddParameter("Amount", spawnActionTemplate.amount.ToString());
            }
        }

        //---------------------------------------------------------------------
        private void AddHitCardParameters()
        {
            var hitActionTemplate = (HitActionTemplate)_appCard.cardTemplate.actionTemplate;
            AddParameter("Hit power", hitActionTemplate.hitpoints.ToString());
            AddParameter("Hit area", hitActionTemplate.areaSize.ToString());
        }

        //---------------------------------------------------------------------
        private void AddParameter(string paramName, string paramValue)
        {
            // The first ten stats go into the first container and every later one into the second.
            var paramUI = UIElement.Create<SimpleParameterView>("App/UI/ParamView", _parameters.Count < 10 ?
                _parametersContainer1 : _parametersContainer2);
            paramUI.Set(paramName, paramValue);
            _parameters.Add(paramUI);
        }

        #endregion

        #region IUserInterface

        //---------------------------------------------------------------------
        public override void OnNativeBackButton()
        {
            OnBackButtonClick();
        }

        #endregion

        #region Buttons

        //---------------------------------------------------------------------
        private void OnBackButtonClick()
        {
            // Closing the window is done by disposing it.
            Dispose();
        }

        //---------------------------------------------------------------------
        private void OnUpgradeButtonClick()
        {
            var appCardId = _appCard.id;
            // The prompt shows current level plus two: at level 0 the next entry is cardLevels[1]
            // and the prompt says level 2, so shown levels are one above the stored index.
            ClientApplication.instance.ShowYesNoWindow("Confirm upgrade",
                $"Upgrade \"{_appCardView.cardView.viewData.name}\" to level {_appCard.level + 2}?",
                () =>
                {
                    var waitWindow = ClientApplication.instance.ShowWaitWindow("Upgrade card " + appCardId + "...", string.Empty);
                    TRApplication.instance.dbMediator.UpgradeCard(appCardId, (bool success) =>
                    {
                        waitWindow.Dispose();
                        if (!success)
                        {
                            Debug.LogWarning("Upgrade card " + appCardId + " failed");
                            return;
                        }
                        // The card is upgraded locally and the window refreshed once the server
                        // has upgraded it; a failure leaves both as they were.
                        _appCard.UpgradeCard();
                        if (_onUpgradeCallback != null)
                        {
                            _onUpgradeCallback();
                        }
                        // Re-running Initialize redraws the card view and stats for the new level,
                        // including whether the upgrade button is shown.
                        Initialize(_appCard, _onUpgradeCallback);
                    });
                });
        }

        #endregion

        #region Disposable

        //---------------------------------------------------------------------
        public override void Dispose()
        {
            // A second call returns at once; child views are disposed before base.Dispose runs.
            if (isDisposed)
            {
                return;
            }
            if (_backButton != null)
            {
                _backButton.onClick.RemoveListener(OnBackButtonClick);
                _backButton = null;
            }
            if (_appCardView != null)
            {
                _appCardView.Dispose();
                _appCardView = null;
            }
            _cardViewContainer = null;
            foreach (var param in _parameters)
            {
                param.Dispose();
            }
            _parameters.Clear();
            _parametersContainer1 = null;
            _parametersContainer2 = null;
            _appCard = null;
            _onUpgradeCallback = null;
            base.Dispose();
        }

        #endregion
    }
}
