/*
 * Drives the visual clock from wall time. Synchronize pins a simulation tick to the current time,
 * and each unpaused frame derives simTick from that point at ten ticks per second. The visible
 * tick trails simTick by ten and advances by at most one per frame. Each step fires
 * onBattlePhaseChanged when a phase boundary is crossed, then onTick. Phases come from adding up
 * the phase durations in the rules.
 */
using System;
using Games.TR.Data;
using UnityEngine;

namespace GameVis.TR
{
    public class GameTime : ClientFramework.PumpBehaviour
    {
        private int _nextPhaseStartTick;
        private int _simSyncTick;
        private GameVisualization _gameVisualization;

        public Action onTick;
        public Action onBattlePhaseChanged;

        /// <summary>
        /// MinValue means not yet synchronized; RefreshTick does nothing until Synchronize has run.
        /// </summary>
        DateTime _syncTime = DateTime.MinValue;

        public int tick
        {
            get; private set;
        }

        /// <summary>
        /// Counted from simTick rather than tick, and never below zero.
        /// </summary>
        public int phaseLifetime
        {
            get
            {
                return Mathf.Max(_nextPhaseStartTick - simTick, 0);
            }
        }

        public BattlePhase battlePhase
        {
            get; private set;
        }

        public int simTick
        {
            get; private set;
        }

        public bool isPaused
        {
            get; set;
        }

        public void Init(int simTick, long timestamp, GameVisualization gameVisualization)
        {
            _gameVisualization = gameVisualization;
            
            Synchronize(simTick, timestamp);

            // Starts ten ticks behind but not below -1, so with simTick 0 the first step, to tick
            // 0, runs once simTick reaches 10.
            tick = Math.Max(-1, simTick - 10);
            RefreshBattlePhase();
        }

        public void Synchronize(int simTick, long timestamp)
        {
            _syncTime = DateTime.Now;
            _simSyncTick = simTick;

            this.simTick = _simSyncTick;
        }

        protected override void Update()
        {
            if (isPaused) return;

            RefreshTick();
        }

        void RefreshTick()
        {
            if (_syncTime == DateTime.MinValue) return;
            var now = DateTime.Now;
            // For example, synchronized at tick 100 and 2.35 s later, ticks is 23 and simTick is
            // 123, so lastRanTick is 113; a tick of 105 moves to 106 this frame.
            var ticks = (int)Math.Floor((now - _syncTime).TotalSeconds * 10d);
            simTick = ticks + _simSyncTick;

            var lastRanTick = Math.Max(-1, simTick - 10);
            if (tick >= lastRanTick) return;

            tick++;

            // OverTime is the last phase, so it is entered once.
            if (tick >= _nextPhaseStartTick && battlePhase != BattlePhase.OverTime)
            {
                RefreshBattlePhase();

                if (onBattlePhaseChanged != null) onBattlePhaseChanged();
            }

            if (onTick != null) onTick();
        }

        private void RefreshBattlePhase()
        {
            // The phase is recomputed from scratch by adding durations in order. With durations
            // 30, 30 and 100, tick 45 gives Planning2 ending at 60, and tick 160 or later gives
            // OverTime.
            battlePhase = BattlePhase.Planning1;
            _nextPhaseStartTick = _gameVisualization.rules.phases[battlePhase].phaseTime;
            if (tick >= _nextPhaseStartTick)
            {
                battlePhase = BattlePhase.Planning2;
                _nextPhaseStartTick += _gameVisualization.rules.phases[battlePhase].phaseTime;
            }

            if (tick >= _nextPhaseStartTick)
            {
                battlePhase = BattlePhase.Battle;
                _nextPhaseStartTick += _gameVisualization.rules.phases[battlePhase].phaseTime;
            }

            if (tick >= _nextPhaseStartTick)
            {
                battlePhase = BattlePhase.OverTime;
            }
        }
        
        public override void Dispose()
        {
            if (isDisposed) return;

            onTick = null;
            onBattlePhaseChanged = null;
            _gameVisualization = null;

            base.Dispose();
        }
    }
}
