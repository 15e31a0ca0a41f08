/*
 * Answers client operation requests locally, with no remote server, by building a response for
 * each one and passing it to the base proxy's ProcessProtoOperationResponse.
 * SendProtoOperationRequest routes each request by its opCode to one handler, and the handlers
 * copy the request's roomId and requestId into their response. Every handler except the one for
 * OpenChest also copies the opCode. The only state is _appUserData, a random user profile built on
 * the first user-data request and reused afterwards; no other handler reads or changes it.
 */
using Framework.Common;
using Framework.Photon;
using Framework.Photon.Data.Users;
using Framework.Photon.Requests.DB;
using Framework.Photon.Responses;
using Framework.Photon.Responses.DB;
using System;
using System.Collections.Generic;
using System.Linq;
using App.Data;
using App.Data.Static;
using ClientFramework.App;
using ClientFramework.Server;
using Games.TR.Data.Static;
using App.Data.Requests;
using App.Data.Responses;

namespace App.DB
{
    public class OfflineDBProxy : BasicServerProxy
    {
        /// <summary>
        /// Profile cached by HandleGetUserDataRequest; it is null until the first user-data request
        /// and is never reset in this class.
        /// </summary>
        private TRAppUserData _appUserData;

        public OfflineDBProxy() : base()
        {        
        }

        /// <summary>
        /// Every handler answers synchronously, inside this call. Codes with no case throw
        /// NotImplementedException, so any new operation the client sends needs a case here.
        /// </summary>
        protected override void SendProtoOperationRequest(ProtoOperationRequest protoOpRequest)
        {
            switch(protoOpRequest.opCode)
            {
                case 12:
                    HandleLoginRequest(protoOpRequest);
                    break;
                case 13:
                    HandleGetUserDataRequest(protoOpRequest);
                    break;
                case 51:
                    HandleSaveBattleDeckRequest(protoOpRequest);
                    break;
                case 52:
                    HandleSaveBattleHeroesRequest(protoOpRequest);
                    break;
                case 53:
                    HandleUpgradeCardRequest(protoOpRequest);
                    break;
                case 54:
                    HandleUpgradeHeroRequest(protoOpRequest);
                    break;
                case 55:
                    HandleRecoveryHeroRequest(protoOpRequest);
                    break;
                case (int)OpCode.ChargeChests:
                    HandleChargeChestsRequest(protoOpRequest);
                    break;
                case (int)OpCode.OpenChest:
                    HandleOpenChestRequest(protoOpRequest);
                    break;
                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Accepts any login without checking credentials: the response echoes the auth type and
        /// user id from the request's loginData and is stamped with the current serverTime.
        /// </summary>
        private void HandleLoginRequest(ProtoOperationRequest protoOpRequest)
        {
            // The cast throws if a request with this opCode is not a LoginOpRequest.
            LoginOpRequest request = (LoginOpRequest)protoOpRequest;
            var response = new LoginOpResponse
            {
                opCode = protoOpRequest.opCode,
                roomId = protoOpRequest.roomId,
                requestId = protoOpRequest.requestId,
                timeStamp = serverTime,
                authData = new UserAuthData { authType = request.loginData.authType, userId = request.loginData.userId },
            };
            ProcessProtoOperationResponse(response);
        }

        /// <summary>
        /// Returns the cached profile when one exists. Otherwise it generates the profile once,
        /// caches it and returns it, so every later call sees the same cards and decks.
        /// </summary>
        private void HandleGetUserDataRequest(ProtoOperationRequest protoOpRequest)
        {
            // Each response carries MakeClone() of the cache, not the field itself.
            if(_appUserData != null)
            {
                var response = new GetUserDataOpResponse
                {
                    opCode = protoOpRequest.opCode,
                    roomId = protoOpRequest.roomId,
                    requestId = protoOpRequest.requestId,
                    userData = _appUserData.MakeClone(),
                };
                ProcessProtoOperationResponse(response);
                return;
            }

            List<string> unitDeck = new List<string>();
            List<string> spellDeck = new List<string>();

            var staticGameData = TRApplication.instance.staticGameData;
            var staticAppData = TRApplication.instance.staticAppData;
            // A card counts as a unit when the template of its first level, looked up in
            // staticGameData.cardTemplates, has CardType.Unit; the spell pool below uses the same
            // rule with CardType.Spell.
            var unitCards = staticAppData.cards.Values.Where(c => staticGameData.cardTemplates[c.cardLevels[0].cardTemplate].type == Games.TR.Data.CardType.Unit).ToList();

            // Draws four unit cards. Removing each pick from the pool keeps the deck free of
            // repeats; for example, a pool of 6 shrinks to 2 after the loop.
            for(int i = 0; i < 4; i++)
            {                
                var card = RandomUtils.RandomListElement(unitCards);
                unitDeck.Add(card.id);
                unitCards.Remove(card);
            }

            var spellCards = staticAppData.cards.Values.Where(c => staticGameData.cardTemplates[c.cardLevels[0].cardTemplate].type == Games.TR.Data.CardType.Spell).ToList();
            // Same draw, for four distinct spell cards.
            for(int i = 0; i < 4; i++)
            {
                var card = RandomUtils.RandomListElement(spellCards);
                spellDeck.Add(card.id);
                spellCards.Remove(card);
            }

            Dictionary<string, AppCardData> cards = new Dictionary<string, AppCardData>();
            // Every static card gets an owned entry with expPoints from 0 to 99 and level from 0
            // to 2, since Next excludes its upper bound.
            foreach (var cardTemplate in staticAppData.cards.Values)
            {
                cards.Add(cardTemplate.id, new AppCardData
                {
                    templateId = cardTemplate.id,
                    expPoints = RandomUtils.SharedRandom.Next(0, 100),
                    level = RandomUtils.SharedRandom.Next(0,3),
                });
            }                        

            // Resources start empty. chestCount is 0 to 5, and chestChargeTime is 0 to 3600
            // seconds after the server time, in ticks.
            _appUserData = new TRAppUserData
            {
                id = ClientApplication.instance.appUser.userId,
                resources = new Dictionary<string, int> { },
                cards = cards,
                unitDeck = unitDeck,
                spellDeck = spellDeck,
                chestCount = RandomUtils.SharedRandom.Next(0, 6),
                chestChargeTime = new System.DateTime(serverTime).AddSeconds(RandomUtils.SharedRandom.Next(0, 3601)).Ticks,
            };

            GetUserDataOpResponse res = new GetUserDataOpResponse
            {
                opCode = protoOpRequest.opCode,
                roomId = protoOpRequest.roomId,
                requestId = protoOpRequest.requestId,
                userData = _appUserData.MakeClone(),
            };
            ProcessProtoOperationResponse(res);
        }

        #region Battle

        /// <summary>
        /// The save, upgrade, recovery and charge handlers below all reply with a bare
        /// ProtoOperationResponse that echoes the request ids and ignores the request's payload, so
        /// none of them updates _appUserData.
        /// </summary>
        private void HandleSaveBattleDeckRequest(ProtoOperationRequest protoOpRequest)
        {
            ProtoOperationResponse response = new ProtoOperationResponse
            {
                opCode = protoOpRequest.opCode,
                roomId = protoOpRequest.roomId,
                requestId = protoOpRequest.requestId,
            };
            ProcessProtoOperationResponse(response);
        }

        private void HandleSaveBattleHeroesRequest(ProtoOperationRequest protoOpRequest)
        {
            ProtoOperationResponse response = new ProtoOperationResponse
            {
                opCode = protoOpRequest.opCode,
                roomId = protoOpRequest.roomId,
                requestId = protoOpRequest.requestId,
            };
            ProcessProtoOperationResponse(response);
        }

        #endregion


        #region Home

        private void HandleUpgradeCardRequest(ProtoOperationRequest protoOpRequest)
        {
            ProtoOperationResponse response = new ProtoOperationResponse
            {
                opCode = protoOpRequest.opCode,
                roomId = protoOpRequest.roomId,
                requestId = protoOpRequest.requestId,
            };
            ProcessProtoOperationResponse(response);
        }

        private void HandleUpgradeHeroRequest(ProtoOperationRequest protoOpRequest)
        {
            ProtoOperationResponse response = new ProtoOperationResponse
            {
                opCode = protoOpRequest.opCode,
                roomId = protoOpRequest.roomId,
                requestId = protoOpRequest.requestId,
            };
            ProcessProtoOperationResponse(response);
        }

        private void HandleRecoveryHeroRequest(ProtoOperationRequest protoOpRequest)
        {
            ProtoOperationResponse response = new ProtoOperationResponse
            {
                opCode = protoOpRequest.opCode,
                roomId = protoOpRequest.roomId,
                requestId = protoOpRequest.requestId,
            };
            ProcessProtoOperationResponse(response);
        }

        private void HandleChargeChestsRequest(ProtoOperationRequest protoOpRequest)
        {
            ProtoOperationResponse response = new ProtoOperationResponse
            {
                opCode = protoOpRequest.opCode,
                roomId = protoOpRequest.roomId,
                requestId = protoOpRequest.requestId,
            };
            ProcessProtoOperationResponse(response);
        }

        /// <summary>
        /// Replies with an OpenChestOpResponse that carries only roomId and requestId; no reward or
        /// chest flag is set here, and the cached chestCount is left as is.
        /// </summary>
        private void HandleOpenChestRequest(ProtoOperationRequest protoOpRequest)
        {
            OpenChestOpResponse response = new OpenChestOpResponse
            {
                roomId = protoOpRequest.roomId,
                requestId = protoOpRequest.requestId,
            };
            ProcessProtoOperationResponse(response);
        }
        
        #endregion
    }
}
