// Stand-in for the game's DB server application: login, each user's data (made on the first
// request, then kept), deck saving, card upgrades, chest charging, and the reward of a finished
// battle, sent to the user as BattleRewardEvent (1001).
using System;
using System.Collections.Generic;
using System.Linq;
using App.Data;
using App.Data.Events;
using App.Data.Requests;
using App.Data.Rewards;
using App.Data.Static;
using ExitGames.Client.Photon;
using Framework.Photon;
using Framework.Photon.Data.Users;
using Framework.Photon.Requests.DB;
using Framework.Photon.Responses.DB;
using Games.TR.Data;
using Games.TR.Data.Static;

namespace Servers
{
    public class DBServerApp : ServerApplication
    {
        private readonly Dictionary<string, TRAppUserData> _users = new Dictionary<string, TRAppUserData>();
        private readonly StaticAppData _staticAppData = FakeStaticData.FakeStaticAppData.CreateFakeData();
        private readonly StaticGameData _staticGameData = FakeStaticData.FakeStaticGameData.CreateFakeData();
        private readonly Random _random = new Random();

        protected override ProtoOperationResponse Handle(ServerConnection connection, ProtoOperationRequest request)
        {
            var login = request as LoginOpRequest;
            if (login != null)
            {
                connection.userData = login.loginData.userId;
                return new LoginOpResponse
                {
                    authData = new UserAuthData { userId = login.loginData.userId, authType = login.loginData.authType },
                    timeStamp = DateTime.Now.Ticks
                };
            }

            var user = UserOf(connection);
            if (user == null)
                return Failure();
            var data = GetUser(user);

            if (request is GetUserDataOpRequest)
                return new GetUserDataOpResponse { userData = data.MakeClone() };

            var saveDeck = request as SaveBattleDeckOpRequest;
            if (saveDeck != null && saveDeck.unitDeck.Concat(saveDeck.spellDeck).All(data.cards.ContainsKey))
            {
                data.unitDeck = new List<string>(saveDeck.unitDeck);
                data.spellDeck = new List<string>(saveDeck.spellDeck);
                return new ProtoOperationResponse();
            }

            var upgrade = request as UpgradeCardOpRequest;
            if (upgrade != null && data.cards.ContainsKey(upgrade.cardId))
            {
                var card = data.cards[upgrade.cardId];
                var template = _staticAppData.cards[card.templateId];
                if (card.level >= template.maxLevel || card.expPoints < template.cardLevels[card.level + 1].expRequired)
                    return Failure();
                card.expPoints -= template.cardLevels[card.level + 1].expRequired;
                card.level++;
                return new ProtoOperationResponse();
            }

            if (request is ChargeChestsOpRequest)
            {
                data.chestCount = AppMagicNumbers.maxСhests;
                data.chestChargeTime = DateTime.Now.AddSeconds(AppMagicNumbers.chestRechargeTime).Ticks;
                return new ProtoOperationResponse();
            }

            return Failure();
        }

        /// <summary>
        /// The data kept of a user. A new user owns every card, at level 0 with some experience,
        /// and plays four unit and four spell cards.
        /// </summary>
        public TRAppUserData GetUser(string userId)
        {
            TRAppUserData data;
            if (_users.TryGetValue(userId, out data))
                return data;

            var cards = _staticAppData.cards.Values.ToDictionary(c => c.id, c => new AppCardData { templateId = c.id, level = 0, expPoints = _random.Next(0, 100) });
            var byType = _staticAppData.cards.Values.ToLookup(c => _staticGameData.cardTemplates[c.cardLevels[0].cardTemplate].type);
            data = new TRAppUserData
            {
                id = userId,
                resources = new Dictionary<string, int> { { "Gold", 100 }, { "Gems", 10 } },
                cards = cards,
                unitDeck = byType[CardType.Unit].OrderBy(c => _random.Next()).Take(4).Select(c => c.id).ToList(),
                spellDeck = byType[CardType.Spell].OrderBy(c => _random.Next()).Take(4).Select(c => c.id).ToList(),
                chestCount = AppMagicNumbers.maxСhests,
                chestChargeTime = DateTime.Now.Ticks
            };
            _users.Add(userId, data);
            return data;
        }

        /// <summary>
        /// Every user of the battle gets gold, more for a win, and while there are chests, a
        /// chest: a gem and experience for one of their cards; the last chest is gold.
        /// </summary>
        public void OnBattleFinished(string battleId, BattleResult result)
        {
            foreach (var pair in result.userIds)
            {
                TRAppUserData data;
                if (!_users.TryGetValue(pair.Value, out data))
                    continue;
                var won = result.winnerTeam != TeamId.Unknown && result.teams[result.winnerTeam].Contains(pair.Key);
                var reward = new BattleRewardEvent { battleId = battleId, resources = new Dictionary<string, int> { { "Gold", won ? 30 : 10 } } };
                AddResources(data, reward.resources);
                if (data.chestCount > 0)
                {
                    var cardId = data.cards.Keys.ElementAt(_random.Next(data.cards.Count));
                    var gem = new Dictionary<string, int> { { "Gems", 1 } };
                    reward.chestReward = new CompositeRewardData
                    {
                        rewards = new List<RewardData> { new ResourceRewardData { resources = gem }, new CardRewardData { cards = new Dictionary<string, int> { { cardId, 10 } } } }
                    };
                    reward.isGoldChest = data.chestCount == 1;
                    AddResources(data, gem);
                    data.cards[cardId].expPoints += 10;
                    data.chestCount--;
                    if (data.chestChargeTime <= 0)
                        data.chestChargeTime = DateTime.Now.Ticks;
                }
                foreach (var connection in _connections.Where(c => UserOf(c) == pair.Value))
                    SendEvent(connection, reward);
            }
        }

        private static void AddResources(TRAppUserData data, Dictionary<string, int> resources)
        {
            foreach (var pair in resources)
            {
                int value;
                data.resources.TryGetValue(pair.Key, out value);
                data.resources[pair.Key] = value + pair.Value;
            }
        }
    }
}
