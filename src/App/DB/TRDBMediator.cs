/*
 * Connects the app's data calls to a server proxy: each public method wraps a request in a
 * ServerOperation and queues it on _server, and when the operation completes the result goes to
 * the caller's callback. Which proxy is used depends on settings.serverOn; when it is false, an
 * OpenChestOpResponse-serving OfflineDBProxy is created locally. Initialize also subscribes to
 * event 1001 from the server, whose handler applies battle rewards to the current TRAppUser and to
 * the battle's visualization. Connection errors go to the base handler when offline and restart
 * the application when online, except while the application is quitting.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using App.Data;
using App.Data.Requests;
using App.Data.Responses;
using App.Users;
using ClientFramework.DB;
using Framework.Common;
using ClientFramework.Server;

namespace App.DB
{
    public class TRDBMediator : DBMediator
    {
        public TRDBMediator()
            : base()
        {            
        }

        /// <summary>
        /// Registers the event listener only after base initialization succeeds; on failure it
        /// returns false without subscribing.
        /// </summary>
        protected override bool Initialize()
        {
            if (!base.Initialize())
            {
                return false;
            }

            _server.eventMessenger.AddListener(1001, OnBattleReward);

            return true;
        }

        private void OnBattleReward(IEvent e)
        {
            // The cast throws if an event arriving with this id is not a BattleRewardEvent.
            var ev = (App.Data.Events.BattleRewardEvent)e;            

            TRAppUser trAppUser = TRApplication.instance.trAppUser;

            // Resources are applied only when the event carries a dictionary; a null one skips
            // this step.
            if (ev.resources != null)
            {
                foreach (var kvp in ev.resources)
                {
                    trAppUser.resources.AddValue(kvp.Key, kvp.Value);
                }
            }
            
            // A chest reward both grants its contents through AddReward and spends one chest from
            // chestCount.
            if (ev.chestReward != null)
            {                
                trAppUser.AddReward(ev.chestReward);

                trAppUser.chestCount--;
                // When chestChargeTime is zero or less it is set to the current serverTime; a
                // positive value is kept as is.
                if (trAppUser.chestChargeTime <= 0)
                {
                    trAppUser.chestChargeTime = serverTime;
                }

                // The as-cast yields null for any other visualization type, and the chest display
                // is then skipped. currentBattle itself is dereferenced, so this path expects
                // battleMediator.currentBattle to be set.
                var gameVis = TRApplication.instance.battleMediator.currentBattle.visualization as GameVis.TR.GameVisualization;
                if (gameVis != null)
                {
                    gameVis.SetChestReward(ev.chestReward, ev.isGoldChest);
                }
            }
        }

        /// <summary>
        /// In offline mode the proxy is built on a new GameObject named Server, parented under this
        /// mediator's transform so it sits in the mediator's hierarchy. In online mode the base
        /// class's proxy is used.
        /// </summary>
        protected override BasicServerProxy CreateServerProxy()
        {            
            if (!TRApplication.instance.settings.serverOn)
            {
                GameObject serverObj = new GameObject("Server");
                serverObj.transform.SetParent(this.transform);
                return serverObj.AddComponent<OfflineDBProxy>();
            }
            else
            {
                return base.CreateServerProxy();
            }            
        }

        protected override void OnConnectionError(IEvent @event)
        {
            // Errors raised while the application is quitting are ignored.
            if (TRApplication.instance.isApplicationQuit)
            {
                return;
            }

            if (!TRApplication.instance.settings.serverOn)
            {
                base.OnConnectionError(@event);
            }
            else
            {
                TRApplication.instance.Restart();
            }
        }

        /// <summary>
        /// Like the other request methods here, it logs a warning and returns when _server is not
        /// connected, and the callback is then never called. Otherwise the callback, if given,
        /// receives op2.success once the operation completes.
        /// </summary>
        public void SaveBattleDeck(List<string> unitDeck, List<string> spellDeck, Action<bool> callback = null)
        {
            if (!_server.isConnected)
            {
                DebugUtils.LogWarning("SaveBattleDeck error: peer not connected");
                return;
            }

            var request = new SaveBattleDeckOpRequest
            {
                unitDeck = unitDeck,
                spellDeck = spellDeck,
            };

            var op = new ServerOperation(request, (op2) =>
            {
                if (callback != null)
                {
                    callback(op2.success);
                }
            });

            _server.AddServerOperation(op);
        }

        public void SaveBattleHeroes(List<string> battleHeroes, Action<bool> callback = null)
        {
            if (!_server.isConnected)
            {
                DebugUtils.LogWarning("SaveBattleHeroes error: peer not connected");
                return;
            }

            var request = new SaveBattleHeroesOpRequest
            {
                battleHeroes = battleHeroes,
            };

            var op = new ServerOperation(request, (op2) =>
            {
                if (callback != null)
                {
                    callback(op2.success);
                }
            });

            _server.AddServerOperation(op);
        }

        /// <summary>
        /// Unlike SaveBattleDeck, callback has no default value, but a null one is still tolerated.
        /// </summary>
        public void UpgradeCard(string cardId, Action<bool> callback)
        {
            if (!_server.isConnected)
            {
                DebugUtils.LogWarning("UpgradeCard error: peer not connected");
                return;
            }            

            var request = new UpgradeCardOpRequest
            {                
                cardId = cardId,
            };

            var op = new ServerOperation(request, (op2) =>
            {
                if (callback != null)
                {
                    callback(op2.success);
                }
            });
            _server.AddServerOperation(op);
        }

        public void UpgradeHero(string heroId, Action<bool> callback)
        {
            if (!_server.isConnected)
            {
                DebugUtils.LogWarning("UpgradeHero error: peer not connected");
                return;
            }

            var request = new UpgradeHeroOpRequest
            {
                heroId = heroId,
            };

            var op = new ServerOperation(request, (op2) =>
            {
                if (callback != null)
                {
                    callback(op2.success);
                }
            });
            _server.AddServerOperation(op);
        }

        public void RecoverHero(string heroId, Action<bool> callback)
        {
            if (!_server.isConnected)
            {
                DebugUtils.LogWarning("RecoverHero error: peer not connected");
                return;
            }

            var request = new RecoveryHeroOpRequest
            {
                heroId = heroId,
            };

            var op = new ServerOperation(request, (op2) =>
            {
                if (callback != null)
                {
                    callback(op2.success);
                }
            });
            _server.AddServerOperation(op);
        }

        public void ChargeChests(Action<bool> callback = null)
        {
            if (!_server.isConnected)
            {
                DebugUtils.LogWarning("ChargeChests error: peer not connected");
                return;
            }

            var request = new ChargeChestsOpRequest
            {
            };

            var op = new ServerOperation(request, (op2) =>
            {
                if (callback != null)
                {
                    callback(op2.success);
                }
            });
            _server.AddServerOperation(op);
        }

        /// <summary>
        /// The callback receives (null, false) when the operation failed or its response is not an
        /// OpenChestOpResponse; otherwise it receives the reward and its gold-chest flag.
        /// </summary>
        public void OpenChest(Action<App.Data.Rewards.RewardData, bool> callback = null)
        {
            if (!_server.isConnected)
            {
                DebugUtils.LogWarning("OpenChest error: peer not connected");
                return;
            }

            var request = new OpenChestOpRequest
            {
            };

            var op = new ServerOperation(request, (op2) =>
            {
                if (!op2.success || !(op2.response is OpenChestOpResponse))
                {
                    if (callback != null)
                    {
                        callback(null, false);
                    }
                }
                else
                {
                    if (callback != null)
                    {
                        OpenChestOpResponse response = (OpenChestOpResponse)op2.response;
                        callback(response.reward, response.isGoldChest);
                    }
                }
            });
            _server.AddServerOperation(op);
        }
    }
}
