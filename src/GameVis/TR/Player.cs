/*
 * Holds one player's client-side state: identity, unit and spell cards keyed by card template id,
 * mana, and one view per planned card keyed by planned card id. Initialize copies all of this from
 * PlayerData. AddPlannedUseCard, RemovePlannedUseCard and ClearPlannedUseCardViews keep the
 * planned-card dictionary and its views in step. Update adds one mana point per charge period up
 * to the phase limit, SetMana overwrites mana from outside, and predictedMana adds the fraction of
 * the current period for display. ProcessTick counts spell cooldowns down, and Dispose releases
 * views and cards before the base disposal.
 */
using ClientFramework;
using ClientFramework.UI;
using Framework;
using Framework.GameCore.Data;
using Games.TR.Core;
using Games.TR.Data;
using Games.TR.Data.Commands;
using Games.TR.Data.Static;
using Games.TR.Data.Static.Entities;
using GameVis.TR.Entities;
using GameVis.TR.Entities.Views;
using GameVis.TR.Planning;
using GameVis.TR.PlayerControls;
using GameVis.TR.UI;
using System.Collections.Generic;
using UnityEngine;

namespace GameVis.TR
{
    public class Player : PumpBehaviour
    {
        public int id { get; private set; }
        public Games.TR.Data.TeamId teamId { get; private set; }
        public string userId { get; private set; }
        public string userName { get; private set; }

        public Dictionary<string, Card> unitCards { get; private set; }
        public Dictionary<string, Card> spellCards { get; private set; }

        public int mana { get; private set; }

        /// <summary>
        /// Adds the elapsed part of the current charge period to the whole mana. Example: mana 3,
        /// manaChargeTicks 10, last charge at tick 100, simTick 105 gives 3 + 5/10 = 3.5, capped at
        /// manaLimit. OverTime is tested before the rules are read, and a zero period returns whole
        /// mana, which also avoids dividing by zero.
        /// </summary>
        public float predictedMana
        {
            get
            {
                if
                    (
                    this.gameVisualization.time.battlePhase == BattlePhase.OverTime
                    || this.gameVisualization.battlePhaseRules.manaChargeTicks == 0
                    )
                {
                    return this.mana;
                }

                var dt = this.gameVisualization.time.simTick - _lastManaChargeTime;
                var predictedMana = this.mana + (float)dt / this.gameVisualization.battlePhaseRules.manaChargeTicks;

                return Mathf.Min(this.gameVisualization.battlePhaseRules.manaLimit, predictedMana);
            }
        }

        /// <summary>
        /// Sim tick from which the current charge period is counted. Update compares it with
        /// simTick, and predictedMana measures the partial period from it.
        /// </summary>
        private int _lastManaChargeTime;
        public int lastManaChargeTime { get { return this._lastManaChargeTime; } }

        public GameVisualization gameVisualization { get; private set; }
        public Dictionary<int, PlannedUseCardView> plannedUseCards;

        public virtual bool Initialize(PlayerData playerData, GameVisualization gameVisualization)
        {
            if(!this.Initialize())
            {
                return false;
            }

            // gameVisualization must be set before AddPlannedUseCard below, which passes it to
            // PlannedUseCardView.Create.
            this.gameVisualization = gameVisualization;

            this.id = playerData.id;
            this.teamId = playerData.teamId;
            this.userId = playerData.userId;
            this.userName = playerData.userName;
            this.mana = playerData.mana;
            this._lastManaChargeTime = playerData.lastManaChargeTime;

            this.unitCards = new Dictionary<string, Card>();
            foreach (var unitCardData in playerData.unitCards)
            {
                // Dictionary.Add throws if two cards share a template id.
                this.unitCards.Add(unitCardData.cardTemplate, new Card(unitCardData, this));
            }

            this.spellCards = new Dictionary<string, Card>();
            foreach (var spellCardData in playerData.spellCards)
            {
                this.spellCards.Add(spellCardData.cardTemplate, new Card(spellCardData, this));
            }

            // The dictionary is created before the loop because AddPlannedUseCard reads it. A null
            // list leaves it empty.
            this.plannedUseCards = new Dictionary<int, PlannedUseCardView>();
            if (playerData.plannedUseCards != null)
            {
                foreach (var plannedUseCardData in playerData.plannedUseCards)
                {
                    AddPlannedUseCard(plannedUseCardData);
                }
            }

            return true;
        }

        /// <summary>
        /// An unchanged value returns early and keeps the charge period running. Otherwise the
        /// period restarts at the given tick, or at simTick + 1 when tick is negative. Example:
        /// SetMana(5) at simTick 40 restarts counting at 41, so Update next charges at 41 +
        /// manaChargeTicks.
        /// </summary>
        public void SetMana(int newManaValue, int tick = -1)
        {
            if(this.mana == newManaValue)
            {
                return;
            }

            mana = newManaValue;
            _lastManaChargeTime = tick < 0 ? this.gameVisualization.time.simTick + 1 : tick;
        }

        public void AddPlannedUseCard(PlannedUseCardData plannedUseCardData)
        {
            // A duplicate id only logs a warning. The existing view stays, and no second view is
            // created.
            if (plannedUseCards.ContainsKey( plannedUseCardData.id))
            {
                Debug.LogWarning($"AddPlannedUseCard {plannedUseCardData.id} already added");
                return;
            }

            var plannedUseCardView = PlannedUseCardView.Create(plannedUseCardData, this.gameVisualization);
            plannedUseCards.Add(plannedUseCardData.id, plannedUseCardView);
        }

        public void ClearPlannedUseCardViews()
        {
            foreach(var view in plannedUseCards.Values)
            {
                view.Dispose();
            }
            plannedUseCards.Clear();
        }

        public void RemovePlannedUseCard(PlannedUseCardData plannedUseCardData)
        {
            if (!plannedUseCards.ContainsKey(plannedUseCardData.id))
            {
                Debug.LogWarning($"RemovePlannedUseCard {plannedUseCardData.id} unknown");
                return;
            }

            var view = plannedUseCards[plannedUseCardData.id];
            // The view is disposed before its entry is removed, so nothing keeps a disposed view.
            view.Dispose();
            plannedUseCards.Remove(plannedUseCardData.id);
        }

        public void RefreshPlannedUnitsVisibility()
        {
            // Planned units are hidden under fog of war unless they belong to the local player's
            // team; OverTime has no rules and no fog.
            var visible = 
                this.gameVisualization.battlePhaseRules == null
                || !this.gameVisualization.battlePhaseRules.fogOfWar 
                || this.teamId == this.gameVisualization.appPlayerController.player.teamId;

            foreach (var view in plannedUseCards.Values)
            {
                // Only unit card views are toggled; spell markers are left as they are.
                var unitView = view as PlannedUseUnitCardView;
                if (unitView != null)
                {
                    unitView.SetVisible(visible);
                }
            }
        }

        /// <summary>
        /// Each call adds at most one point and restarts the period at the current tick, so any
        /// overshoot is dropped. Example: manaChargeTicks 10, last charge 100, simTick 112 gives
        /// one point, and the next charge comes at 122. No charge happens while mana is at the
        /// limit or the period is 0.
        /// </summary>
        override protected void Update()
        {
            if (this.gameVisualization.time.battlePhase == BattlePhase.OverTime)
            {
                return;
            }

            var battlePhaseRules = this.gameVisualization.rules.phases[this.gameVisualization.time.battlePhase];

            if (battlePhaseRules.manaChargeTicks > 0
                && mana < battlePhaseRules.manaLimit
                && _lastManaChargeTime + battlePhaseRules.manaChargeTicks <= this.gameVisualization.time.simTick)
            {
                mana++;
                _lastManaChargeTime = this.gameVisualization.time.simTick;
            }
        }

        /// <summary>
        /// Only spell cards count down, by one per call, and they stop at 0.
        /// </summary>
        public void ProcessTick()
        {
            // Decrease Action Cooldown
            foreach (var card in spellCards.Values)
            {
                if (card.cooldown > 0)
                {
                    card.cooldown--;
                }
            }
        }

        public override void Dispose()
        {
            if (this.isDisposed)
            {
                return;
            }
            // Planned views go first, then unit and spell cards. The visualization reference is
            // dropped only after all of these.
            ClearPlannedUseCardViews();

            
            foreach (var card in unitCards.Values)
            {
                card.Dispose();
            }
            this.unitCards.Clear();

            foreach (var card in spellCards.Values)
            {
                card.Dispose();
            }
            this.spellCards.Clear();

            this.gameVisualization = null;

            base.Dispose();
        }
    }
}
