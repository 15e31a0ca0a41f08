/*
 * Top-level application object for this game. It builds the screens, mediators and social model,
 * registers application states, loads static data and maps, and queues the startup tasks. After
 * Initialize runs the setup, OnInitializationComplete either resumes the user's first open battle
 * through a RemoteBattleLauncher or goes to the Home state. Battle start and end callbacks switch
 * between the Battle and Home states, and the Battle state shows the battle's own screen. Restart
 * disposes everything and leaves a TRAppLauncher behind, which rebuilds the app from its prefab on
 * the next frame.
 */
using System;
using System.Collections.Generic;
using App.Home;
using ClientFramework;
using ClientFramework.App;
using ClientFramework.Battles;
using ClientFramework.Battles.Launchers;
using ClientFramework.Lobby;
using ClientFramework.Social;
using ClientFramework.UI.Screens;
using App.DB;
using App.Data.Static;
using App.Social.FBook;
using App.Social.Fake;
using App.Social.GPG;
using App.Users;
using Framework.GameCore;
using GameVis.TR.UI;
using Games.TR;
using Games.TR.Data.Static;
using Games.TR.Sim;
using TMPro;
using UnityEngine;

namespace App
{
    public class TRApplication : ClientApplication
    {
        /// <summary>
        /// Returns the base singleton cast to this type; the cast throws if the running application
        /// is some other ClientApplication.
        /// </summary>
        public static new TRApplication instance
        {
            get { return (TRApplication)ClientApplication.instance; }
        }

        public TRAppUser trAppUser { get; private set; }
        public AppSettings settings;
        public SocialModelBase socialModel;
        public TRDBMediator dbMediator;
        public LobbyMediator lobbyMediator;
        public BattleMediator battleMediator { get; private set; }

        public StaticAppData staticAppData { get; private set; }
        public StaticGameData staticGameData { get; private set; }
        public StaticGameViewData staticGameViewData { get; private set; }
        public Dictionary<string,  MapData> maps { get; private set; }

        public HomeScreen homeScreen;
        public CardDeckSetupScreen cardDeckSetupScreen;

        /// <summary>
        /// Setup stops and returns false when the base initialization fails.
        /// </summary>
        protected override bool Initialize()
        {
            if(!base.Initialize())
                return false;

            // The protobuf bindings are registered before the maps below are deserialized through
            // MapGenerator.LoadMap.
            Framework.Photon.ProtobufBindings.Bind();
            App.ProtobufBindings.Bind();
            Games.TR.ProtobufBindings.Bind();
            
            gameObject.AddComponent<Console>();

            settings = new AppSettings();

            homeScreen = ScreenUIElement.Create<HomeScreen>("App/UI/HomeScreen");
            cardDeckSetupScreen = ScreenUIElement.Create<CardDeckSetupScreen>("App/UI/CardDeckSetupScreen");
            
            // Each state is keyed by its byte value. Home and HeroRoster switch to their screens.
            // Battle takes the Battle passed to SetState as its parameter and shows that battle's
            // visualization screen.
            stateMachine.Add((byte)ApplicationState.Null);
            stateMachine.Add((byte)ApplicationState.Home, p => ScreenManager.instance.GotoScreen(homeScreen));
            stateMachine.Add((byte)ApplicationState.HeroRoster, p => ScreenManager.instance.GotoScreen(cardDeckSetupScreen));
            stateMachine.Add((byte)ApplicationState.Battle, p =>
                                                       {
                                                           Battle battle = (Battle)p;
                                                           ScreenManager.instance.GotoScreen(battle.visualization.screen);
                                                       }, ()=>{});

            // Any setting other than fb or gpg falls back to the fake model.
            if(settings.socialPlatform == "fb")
            {
                socialModel = GameObjectUtils.CreateObject<FBSocialModel>("SocialModel", transform);
            }
            else if(settings.socialPlatform == "gpg")
            {
                socialModel = GameObjectUtils.CreateObject<GPGSocialModel>("SocialModel", transform);
            }
            else
            {
                socialModel = GameObjectUtils.CreateObject<FakeSocialModel>("SocialModel", transform);
            }

            dbMediator = GameObjectUtils.CreateObject<TRDBMediator>("DBMediator", transform);
            lobbyMediator = GameObjectUtils.CreateObject<LobbyMediator>("LobbyMediator", transform);
            battleMediator = GameObjectUtils.CreateObject<BattleMediator>("BattleMediator", transform);
            // The key tr matches the gameType that TRGameCoordinator writes into battle
            // descriptions.
            battleMediator.gameCoordinators.Add("tr", new TRGameCoordinator());

            staticAppData = FakeStaticData.FakeStaticAppData.CreateFakeData();
            staticGameData = FakeStaticData.FakeStaticGameData.CreateFakeData();
            staticGameViewData = FakeStaticData.FakeStaticGameViewData.CreateFakeData();

            maps = new Dictionary<string, MapData>();
            maps.Add("test02", MapGenerator.LoadMap("test02"));
            maps.Add("classic", MapGenerator.LoadMap("classic"));
            // This reads trAppUser, so InitAppUser must have run before this point. A selected map
            // that was not loaded falls back to classic, which keeps later lookups in maps valid
            // for this user.
            if(!maps.ContainsKey(trAppUser.selectedMap))
            {
                trAppUser.selectedMap = "classic";
            }

            _initializationTaskQueue.AddTask(new InitTasks.InitSocialModelTask());
            _initializationTaskQueue.AddTask(new InitTasks.DBConnectionTask());
            _initializationTaskQueue.AddTask(new InitTasks.LoginTask());
            _initializationTaskQueue.AddTask(new InitTasks.GetUserDataTask());
            _initializationTaskQueue.AddTask(new InitTasks.LobbyServerConnectionTask());
            _initializationTaskQueue.AddTask(new InitTasks.BattleServerConnectionTask());
            _initializationTaskQueue.AddTask(new InitTasks.GetCurrentBattlesTask());

            return true;
        }

        /// <summary>
        /// The typed field and the base appUser refer to one object.
        /// </summary>
        protected override void InitAppUser()
        {
            trAppUser = new TRAppUser();
            appUser = trAppUser;
        }

        protected override void OnInitializationComplete()
        {
            Debug.Log("Init complete");
            homeScreen.SetUserData(appUser.userId, appUser.socialData.screenName);
            // check battle in progress
            List<BattleLobbyInfo> battles = lobbyMediator.lobbyInfoCollection.GetUserBattleLobbies();
            // Only the first of the user's battles is resumed. The launcher gets OnBattleStarting
            // and OnBattleComplete, so the state moves to Battle and back to Home through them.
            // The return skips the Home state.
            if(battles.Count > 0)
            {
                string battleId = battles[0].id;
                GameObject launcherGo = new GameObject("pve battle launcher");
                launcherGo.transform.SetParent(transform, false);

                var launcher = launcherGo.AddComponent<RemoteBattleLauncher>();
                // current battle
                launcher.Initialize(battleId, lobbyMediator, battleMediator, OnBattleStarting, OnBattleComplete);
                launcher.Launch();
                return;
            }
            // non current battle
            stateMachine.SetState((byte)ApplicationState.Home);
        }

        public void SetBoard(string boardId)
        {
            Debug.Log("SetBoard " + boardId);
            // Skips reloading when the scene of that name is already the loaded level; otherwise
            // it switches scenes with the legacy LoadLevel call.
            if(Application.loadedLevelName == boardId)
            {
                Debug.LogWarning("Scene " + boardId + " already loaded");
                return;
            }
            Application.LoadLevel(boardId);
        }

        protected override void Update()
        {
            if (trAppUser != null)
                trAppUser.Update();
            base.Update();
            // Releasing Space restarts the whole application; no build condition guards this
            // check.
            if(Input.GetKeyUp(KeyCode.Space))
            {
                Restart();
            }
        }
        
        public void OnBattleStarting(Battle battle)
        {
            // Passes the battle as the state parameter that the Battle state handler casts and
            // reads.
            stateMachine.SetState((byte)ApplicationState.Battle, battle);
        }

        public void OnBattleComplete(Battle battle)
        {
            stateMachine.SetState((byte)ApplicationState.Home);
        }

        private void OnApplicationFocus(bool focusStatus)
        {
        }

        private void OnApplicationPause(bool pauseStatus)
        {
            // Pausing the app also pauses the simulation clock of the running battle, when the
            // battle runs here and not on the server.
            if(battleMediator != null && battleMediator.currentBattle != null)
            {
                // Any simulation that is not a GameSimulation leaves sim null and is skipped.
                var sim = battleMediator.currentBattle.simulation as GameSimulation;
                if(sim != null)
                    sim.time.SetPause(pauseStatus);
            }
        }

        public void Restart()
        {
            // Dispose sets isApplicationQuit, so once the app is disposed a second Restart does
            // nothing.
            if(isApplicationQuit)
                return;
            Dispose();
            GameObject launcherGo = new GameObject("App Launcher");
            launcherGo.AddComponent<TRAppLauncher>();
        }

        /// <summary>
        /// Returns at once when isDisposed is already set. Switching to the Null state first leaves
        /// the current state before the machine is cleared. Screens and then mediators are
        /// disposed, battle before lobby before database, and each reference is nulled before
        /// base.Dispose runs.
        /// </summary>
        public override void Dispose()
        {
            if(isDisposed)
                return;
            isApplicationQuit = true;
            Debug.Log("TRApplication.Dispose");
            // stop
            stateMachine.SetState((byte)ApplicationState.Null);
            stateMachine.Clear(false);
            // ui elements
            if(homeScreen != null)
            {
                homeScreen.Dispose();
                homeScreen = null;
            }

            if(cardDeckSetupScreen != null)
            {
                cardDeckSetupScreen.Dispose();
                cardDeckSetupScreen = null;
            }

            if(battleMediator != null)
            {
                battleMediator.Dispose();
                battleMediator = null;
            }

            if(lobbyMediator != null)
            {
                lobbyMediator.Dispose();
                lobbyMediator = null;
            }

            if(dbMediator != null)
            {
                dbMediator.Dispose();
                dbMediator = null;
            }

            base.Dispose();
        }
    }
}
