/*
 * Supplies the game-specific pieces the battle layer needs: the local player's description, the
 * simulation and visualization for a battle, and a test battle filled with AI players. Every
 * method reads TRApplication.instance for the user, static data or maps, so these methods need the
 * application to be set up. The simulation is built from the battle description's rules and map,
 * and the visualization then wraps that simulation.
 */
using System.Linq;
using App.Users;
using ClientFramework.Battles;
using Framework.GameCore;
using Framework.Photon.Data.Battle;
using GameVis.TR;
using Games.TR.Data;
using Games.TR.Sim;
using UnityEngine;

namespace App
{
    public class TRGameCoordinator : GameCoordinatorBase
    {
        /// <summary>
        /// Builds the local player from the app user. Each deck becomes the ids of the cards'
        /// current-level game templates, not their app card ids. teamId is left unset here;
        /// CreateTestBattleDescription sets it.
        /// </summary>
        public override PlayerDescriptionBase GetPlayerDescription()
        {
            TRAppUser user = TRApplication.instance.trAppUser;
            PlayerDescription data = new PlayerDescription
            {
                type = PlayerType.Player,
                userId = user.userId,
                userName = user.socialData.screenName,
                mapId = user.selectedMap,
                teamSize = TRApplication.instance.trAppUser.selectedTeamSize,
                unitCards = user.unitDeck.Select(c => c.cardTemplate.id).ToList(),
                spellCards =  user.spellDeck.Select(c => c.cardTemplate.id).ToList()
            };
            return data;
        }

        public override IGameSimulation CreateGameSimulation(string battleId, BattleDescriptionBase battleDescription)
        {
            // The rules must be BattleRules. Only the maps loaded at startup (test02 and classic)
            // are in maps, so any other mapId throws KeyNotFoundException.
            BattleRules rules = (BattleRules)battleDescription.rules;
            var map = TRApplication.instance.maps[rules.mapId];
            var simulation = new GameSimulation(battleId, TRApplication.instance.staticGameData, map);
            simulation.Initialize(battleDescription);
            return simulation;
        }

        public override GameVisualizationBase CreateGameVisualization(IGameSimulation simulation, BattleDescriptionBase battleDescription)
        {
            GameObject gameObject = new GameObject("GameVis");
            // The object is parented under the application object without keeping its world
            // position.
            gameObject.transform.SetParent(TRApplication.instance.transform, false);
            var visualization = gameObject.AddComponent<GameVis.TR.GameVisualization>();
            visualization.Initialize(simulation, TRApplication.instance.staticGameData, TRApplication.instance.staticGameViewData, battleDescription);
            return visualization;
        }

        /// <summary>
        /// Builds a local battle with the human on TeamA and AI players filling both teams, 2 ×
        /// playersPerTeam players in all.
        /// </summary>
        public BattleDescriptionBase CreateTestBattleDescription()
        {
            BattleDescriptionBase descriptionData = new BattleDescriptionBase
            {
                gameType = "tr",
                battleName = "Pve battle",
                rules = MagicNumbers.defaultBattleRules.MakeClone(),
                players = new System.Collections.Generic.Dictionary<string, PlayerDescriptionBase>() // players data for this battle
            };
            // Map and team size come from the user's selection and are written into the result of
            // MakeClone, not into MagicNumbers.defaultBattleRules itself.
            BattleRules rules = (BattleRules)descriptionData.rules;
            rules.mapId = TRApplication.instance.trAppUser.selectedMap;
            rules.playersPerTeam = TRApplication.instance.trAppUser.selectedTeamSize;
            PlayerDescription player = (PlayerDescription)GetPlayerDescription();
            player.teamId = TeamId.TeamA;
            descriptionData.players.Add(player.userId, player);
            // friendly players
            for(int i = 1; i < rules.playersPerTeam; i++)
            {
                // With playersPerTeam 2, this loop adds ai1 to TeamA and the next loop adds ai2
                // and ai3 to TeamB. With 1, this loop adds nobody and the other side is ai1 alone.
                PlayerDescription enemy = new PlayerDescription();
                enemy.userId = "ai" + i;
                enemy.userName = "AI Player";
                enemy.type = PlayerType.AI;
                enemy.mapId = TRApplication.instance.trAppUser.selectedMap;
                enemy.teamSize = TRApplication.instance.trAppUser.selectedTeamSize;
                // Each AI gets its own copies of the human's deck lists.
                enemy.unitCards = new System.Collections.Generic.List<string>(player.unitCards);
                enemy.spellCards = new System.Collections.Generic.List<string>(player.spellCards);
                enemy.teamId = TeamId.TeamA;
                descriptionData.players.Add(enemy.userId, enemy);
            }
            // enemy players
            for(int i = 0; i < rules.playersPerTeam; i++)
            {
                PlayerDescription enemy = new PlayerDescription();
                // Ids continue from playersPerTeam, so they never repeat the ai1 to ai(n-1) ids of
                // the first loop.
                enemy.userId = "ai" + (i + rules.playersPerTeam);
                enemy.userName = "AI Player";
                enemy.type = PlayerType.AI;
                enemy.mapId = TRApplication.instance.trAppUser.selectedMap;
                enemy.teamSize = TRApplication.instance.trAppUser.selectedTeamSize;
                enemy.unitCards = new System.Collections.Generic.List<string>(player.unitCards);
                enemy.spellCards = new System.Collections.Generic.List<string>(player.spellCards);
                enemy.teamId = TeamId.TeamB;
                descriptionData.players.Add(enemy.userId, enemy);
            }
            return descriptionData;
        }
    }
}
