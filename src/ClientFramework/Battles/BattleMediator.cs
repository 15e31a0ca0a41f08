/*
 * Owns the battles and the battle server proxy. It hands out battle ids, creates Battle objects
 * under its own transform and keeps them in a collection keyed by id. It routes game events from
 * the proxy to the matching battle's simulation. Only one current battle is allowed at a time.
 * Game coordinators are registered by game type in a public dictionary for launchers to use.
 * Disposal tears down every battle and expects each one to leave the collection on its way out.
 */
using System;
using System.Collections.Generic;
using ClientFramework.Server;
using Framework.Common;
using Framework.Common.Collections;
using Framework.Common.Debugging;
using Framework.GameCore.Data;
using UnityEngine;

namespace ClientFramework.Battles
{
    public class BattleMediator : PumpBehaviour
    {
        public BattleServerProxy server { get; private set; }

        /// <summary>
        /// Keyed by game type; filled by other code and read by launchers.
        /// </summary>
        public Dictionary<string, GameCoordinatorBase> gameCoordinators { get; private set; }

        private ItemCollection<string, Battle> _battleCollection;

        public Battle currentBattle { get; private set; }

        protected override void Awake()
        {
            base.Awake();
            Initialize();
        }

        protected override bool Initialize()
        {
            if (!base.Initialize()) return false;

            gameCoordinators = new Dictionary<string, GameCoordinatorBase>();

            _battleCollection = new ItemCollection<string, Battle>();

            // The proxy lives on a child "Server" object and receives this mediator for event
            // routing.
            GameObject serverObject = new GameObject("Server");
            serverObject.transform.SetParent(transform);
            server = serverObject.AddComponent<BattleServerProxy>();
            server.Initialize(this);

            return true;
        }

        private int _nextId = 1;

        public string GenerateBattleId()
        {
            // Ids run "temp1", "temp2" and so on, skipping any already in use. With temp1 taken
            // and _nextId at 1, this returns temp2 and leaves _nextId at 3.
            string id = "temp" + (_nextId++);
            while (_battleCollection.GetItem(id) != null)
            {
                id = "temp" + (_nextId++);
            }
            return id;
        }

        public Battle CreateBattle()
        {
            // Throws while a current battle exists; RemoveBattle clears it.
            if (currentBattle != null) throw new NotImplementedException("Несколько битв одновременно пока не поддерживаются");
            string battleId = GenerateBattleId();
            GameObject battleObject = new GameObject(battleId);
            battleObject.transform.SetParent(transform, false);
            Battle battle = battleObject.AddComponent<Battle>();
            battle.Initialize(battleId);
            _battleCollection.AddItem(battle);
            // Subscribed so the collection follows the battle when StartBattle changes its id.
            battle.onBattleIdChanged += OnBattleIdChanged;
            currentBattle = battle;
            return battle;
        }

        private void OnBattleIdChanged(string oldId, string newId)
        {
            // The battle is removed under its old key and added again so it is keyed by its new
            // id. The GameObject is renamed to match.
            Battle battle = _battleCollection.GetItem(oldId);
            _battleCollection.RemoveItem(oldId, true);
            _battleCollection.AddItem(battle);
            battle.gameObject.name = battle.id;
        }


        public void RemoveBattle(Battle battle)
        {
            if (currentBattle == battle)
            {
                currentBattle = null;
            }
            battle.onBattleIdChanged -= OnBattleIdChanged;
            _battleCollection.RemoveItem(battle.id, false);
        }


        public void OnGameEvent(GameEventBase gameEvent)
        {
            Battle battle = _battleCollection.GetItem(gameEvent.roomId);
            // An event for an unknown room throws. The battle's simulation receives a clone of the
            // event.
            if (battle == null) throw new System.InvalidOperationException();
            battle.simulation.eventMessenger.Raise(gameEvent.MakeClone());
        }

        public override void Dispose()
        {
            if (isDisposed) return;
            List<String> ids = _battleCollection.GetKeys();
            // Disposing a battle fires its completion callback. For a battle run by
            // LocalBattleLauncher, that path removes it from this collection. Any battle still
            // present afterwards makes this throw.
            foreach (string id in ids)
            {
                Battle battle = _battleCollection.GetItem(id);
                battle.Dispose();
            }
            if (_battleCollection.GetKeys().Count > 0) throw new Exception("leak");
            _battleCollection.Dispose();
            _battleCollection = null;
            currentBattle = null;
            server.Dispose();
            server = null;
            base.Dispose();
        }
    }
}
