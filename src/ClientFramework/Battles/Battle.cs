/*
 * One battle: it holds the battle id, the simulation and its visualization. It drives the
 * simulation each frame and disposes itself when the visualization raises BATTLE_FINISHED. The
 * mediator and launcher learn of an id change, of the start and of completion through delegate
 * fields.
 */
using System;
using Framework.Common;
using Framework.Common.Collections;
using Framework.GameCore;
using UnityEngine;

namespace ClientFramework.Battles
{
    public class Battle:PumpBehaviour,IHaveID<string>
    {
        public Action<Battle> onBattleStarting;
        public Action<string,string> onBattleIdChanged;
        public Action<Battle> onBattleComplete;
        public string id { get; private set; }
        public IGameSimulation simulation { get; private set; }
        public GameVisualizationBase visualization { get; private set; }

        public void Initialize(string battleId)
        {
            id = battleId;
        }

        public void StartBattle(IGameSimulation simulation, GameVisualizationBase visualization)
        {
            // The simulation's battle id wins. A temporary id such as "temp1" is replaced, and
            // onBattleIdChanged lets the mediator rekey its collection.
            if (id != simulation.battleId)
            {
                string oldBattleId = id;
                id = simulation.battleId;
                if (onBattleIdChanged != null) onBattleIdChanged(oldBattleId, id);
            }

           this.simulation = simulation;
           this.visualization = visualization;
           // Listeners are told before the simulation starts.
           if (onBattleStarting != null) onBattleStarting(this);
           visualization.eventMessenger.AddListener(VisualizationEvent.BATTLE_FINISHED, OnBattleFinished);
           simulation.Start();
        }

        private void OnBattleFinished(IEvent e)
        {
            Dispose();
        }

        protected override void Update()
        {
            if (simulation != null) simulation.Update();
        }

        private void CallCompleteCallback()
        {
            if (onBattleComplete != null)
            {
                onBattleComplete(this);
                // Cleared after the call, so completion is reported at most once.
                onBattleComplete = null;
            }
        }

        public override void Dispose()
        {
            if (isDisposed) return;
            // Marking disposed first makes Dispose calls from the completion callback return
            // early. The flag is cleared again before base.Dispose.
            isDisposed = true;
            CallCompleteCallback();

            if (visualization != null)
            {
                visualization.eventMessenger.RemoveListener(VisualizationEvent.BATTLE_FINISHED, OnBattleFinished);
                visualization.Dispose();
                visualization = null;
            }
            if (simulation != null)
            {
                simulation.Dispose();
                simulation = null;
            }
            isDisposed = false;
            base.Dispose();
        }
    }
}
