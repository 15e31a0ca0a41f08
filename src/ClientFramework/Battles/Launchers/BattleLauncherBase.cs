/*
 * Base for launchers that start a battle and pass its starting and completion moments to callbacks
 * given at initialization. The launcher disposes itself once completion has been reported.
 */
using System;
using Framework.Common;
using Framework.Common.Debugging;
using UnityEngine;

namespace ClientFramework.Battles.Launchers
{
    public abstract class BattleLauncherBase:PumpBehaviour
    {
        private Action<Battle> _onBattleStarting;
        private Action<Battle> _onBattleComplete;

        public abstract void Launch();

        protected virtual void Initialize(Action<Battle> onBattleStarting, Action<Battle> onBattleComplete)
        {
            // The callbacks are stored only if base initialization succeeds.
            if (!Initialize()) return;
            _onBattleStarting = onBattleStarting;
            _onBattleComplete = onBattleComplete;
        }

        protected void OnBattleStarting(Battle battle)
        {
            DebugUtils.Log("Battle " + battle.id + " starting", DebugType.Default);
            if (_onBattleStarting != null) _onBattleStarting(battle);
        }

        protected void OnBattleComplete(Battle battle)
        {
            DebugUtils.Log("Battle " + battle.id + " complete", DebugType.Default);
            if (_onBattleComplete != null) _onBattleComplete(battle);
            // Completion ends the launcher's life; subclasses release their battle in Dispose.
            Dispose();
        }

        public override void Dispose()
        {
            if (isDisposed) return;
            _onBattleStarting = null;
            _onBattleComplete = null;
            base.Dispose();
        }
    }
}
