/*
 * Drives the client-side view of one battle from a simulation's event stream. The public
 * Initialize stores the rules and static data, then builds the map data, slots, board, game
 * screen, entity containers, game clock, local-player controller and one fog-of-war cube per team,
 * and leaves state at WaitStart. Each frame, Update first drops entities that report death, then
 * drains the listener queue and routes each event by type to a handler. Handlers create entities,
 * forward actions and effects to them, resync the clock or move planned cards. The clock's tick
 * and phase-change callbacks drive player ticks, timed text effects, fog visibility and mana, and
 * Dispose releases these objects and clears the collections.
 */
using ClientFramework;
using ClientFramework.App;
using ClientFramework.Battles;
using ClientFramework.UI;
using ClientFramework.UI.Screens;
using ClientFramework.UI.Windows;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using App;
using App.Data.Rewards;
using Framework;
using Framework.Common;
using Framework.GameCore;
using Framework.GameCore.Data;
using Framework.GameCore.Data.Events;
using Framework.Photon.Data.Battle;
using GameVis.TR.Entities;
using GameVis.TR.Planning;
using GameVis.TR.PlayerControls;
using GameVis.TR.UI;
using Games.TR;
using Games.TR.Core;
using Games.TR.Data;
using Games.TR.Data.Actions;
using Games.TR.Data.Entities;
using Games.TR.Data.Events;
using Games.TR.Data.Static;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace GameVis.TR
{
    public class GameVisualization : GameVisualizationBase
    {
        #region resourecs
        /// <summary>
        /// Static, so it is loaded once when the class is first used and shared by every fog-of-war
        /// cube.
        /// </summary>
        private static Material enemyTerritoryMaterial = Resources.Load<Material>("Common/Materials/BlackSemiTransparent");
        #endregion

        #region private fields
        protected IGameSimulation _gameSimulation;
        /// <summary>
        /// Created in Initialize and drained in Update; set to null by Dispose.
        /// </summary>
        protected GameEventListener _gameEventListener;

        /// <summary>
        /// Pending effects, each shown once when the clock reaches its tick and then removed by
        /// ProcessTextEffects.
        /// </summary>
        private List<TextEffectDescription> _textEffects = new List<TextEffectDescription>();
        /// <summary>
        /// One cube per team, covering that team's territory; it is shown only for the team the
        /// local player is not on, and only while the phase rules enable fog.
        /// </summary>
        private Dictionary<TeamId, GameObject> _fogOfWar = new Dictionary<TeamId, GameObject>();
        #endregion

        #region properties

        public GameScreen gameScreen;
        public override ScreenUIElement screen { get { return gameScreen; } }

        public GameState state { get; private set; }

        /// <summary>
        /// Running total of the serialized size of every event handled in Update, used only for the
        /// on-screen counter and the log in Dispose.
        /// </summary>
        public int trafficAmount { get; private set; }

        public GameTime time { get; private set; }

        public StaticGameData staticGameData { get; private set; }
        public StaticGameViewData staticGameViewData { get; private set; }
        public BattleDescriptionBase battleDescription { get; private set; }
        public BattleRules rules { get; private set; }
        /// <summary>
        /// Null during OverTime, because rules.phases is never looked up for that phase, so callers
        /// check for OverTime or null before reading it.
        /// </summary>
        public BattlePhaseRules battlePhaseRules { get { return time.battlePhase != BattlePhase.OverTime 
                                                          ? rules.phases[time.battlePhase] 
                                                          : null; } }
        public MapData mapData { get; private set; }

        public Slots slots { get; private set; }

        public Board board { get; private set; }
        public Dictionary<int, Player> players { get; private set; }
        public Dictionary<int, Entity> entities { get; private set; }
        public AppPlayerController appPlayerController { get; private set; }

        public RewardData chestReward { get; private set; }
        public bool isGoldChest { get; private set; }

        public Transform entityContainer { get; private set; }
        public Transform entityViewContainer { get; private set; }

        #endregion

        #region IInitializable

        /// <summary>
        /// May run only once and throws if already initialized. The fields are stored before the
        /// protected Initialize runs because that method reads rules and _gameSimulation.
        /// </summary>
        public void Initialize(IGameSimulation simulation, StaticGameData staticGameData, StaticGameViewData staticGameViewData, BattleDescriptionBase battleDescription)
        {
            if (isInitialized)
            {
                throw new InvalidOperationException();
            }

            this.battleDescription = battleDescription;
            this.rules = (BattleRules)battleDescription.rules;
            this.staticGameData = staticGameData;
            this.staticGameViewData = staticGameViewData;

            _gameSimulation = simulation;
            
            Initialize();
        }
        /// <summary>
        /// Returns false, with nothing built, if the base setup fails or no simulation was given.
        /// Otherwise the map chosen by rules.mapId sizes the slots and board, and the map's screen
        /// name picks the screen prefab.
        /// </summary>
        protected override bool Initialize()
        {
            if (!base.Initialize())
            {
                return false;
            }

            if (_gameSimulation == null)
            {
                return false;
            }

            mapData = TRApplication.instance.maps[rules.mapId];
            slots = Slots.Create(rules.playersPerTeam, mapData.width, mapData.length);

            players = new Dictionary<int, Player>();
            entities = new Dictionary<int, Entity>();

            _gameEventListener = new GameEventListener(_gameSimulation);

            board = new Board(mapData);

            TRApplication.instance.SetBoard(mapData.board);

            gameScreen = ScreenUIElement.Create<GameScreen>("Game/UI/Screens/" + mapData.screen);
            gameScreen.Initialize(this);

            var entityContainerGo = new GameObject("Entities");
            this.entityContainer = entityContainerGo.transform;
            this.entityContainer.SetParent(transform, false);

            var entityViewContainerGo = new GameObject("EntityViews");
            this.entityViewContainer = entityViewContainerGo.transform;
            this.entityViewContainer.SetParent(transform, false);

            var timeGo = new GameObject("GameTime");
            timeGo.transform.SetParent(transform, false);
            // Subscribed here so the clock drives OnTick and OnBattlePhaseChanged; Dispose removes
            // only the tick handler.
            time = timeGo.AddComponent<GameTime>();
            time.onTick += OnTick;
            time.onBattlePhaseChanged += OnBattlePhaseChanged;

            var appPlayerControllerGo = new GameObject("AppPlayerController");
            appPlayerControllerGo.transform.SetParent(transform, false);
            appPlayerController = appPlayerControllerGo.AddComponent<AppPlayerController>();
            
            // Both cubes exist from the start, but their visibility is first set when the battle
            // starts or a phase changes.
            _fogOfWar.Add(TeamId.TeamA, CreateFogOfWar(TeamId.TeamA));
            _fogOfWar.Add(TeamId.TeamB, CreateFogOfWar(TeamId.TeamB));

            // Stays WaitStart until a BattleStartedGameEvent switches it to ProcessCommand.
            state = GameState.WaitStart;

            return true;
        }

        /// <summary>
        /// Stamps the command with the simulation's battle id before queuing it; the callback
        /// receives the simulation's success flag.
        /// </summary>
        public void SendPlayerTurn(GameCommandBase commandData, Action<bool> onCompleteCallback)
        {
            commandData.roomId = _gameSimulation.battleId;
            _gameSimulation.AddGameCommand(commandData, onCompleteCallback);
        }

        /// <summary>
        /// Stored so ShowResultWindow can pass it to the result window; it must be set before that
        /// window opens to reach it.
        /// </summary>
        public void SetChestReward(RewardData chestReward, bool isGoldChest)
        {
            this.chestReward = chestReward;
            this.isGoldChest = isGoldChest;
        }


        #endregion

        #region UnityMessage

        /// <summary>
        /// Does nothing before initialization. Dead entities are cleared before new events are
        /// applied, so handlers that look up ids skip entities that died since the last frame.
        /// </summary>
        protected override void Update()
        {
            if (!isInitialized)
                return;

            ClearDeadEntities();
            
            while (_gameEventListener.haveEvents)
            {
                var evt = _gameEventListener.PopEvent();
                // Each event is serialized only to measure its size for the traffic counter.
                var bytes = ProtobufUtils.SerializeObject(evt);
                trafficAmount += bytes.Length;

                if (evt is BattleStartedGameEvent)
                {
                    HandleBattleStartedEvent((BattleStartedGameEvent)evt);
                }
                else if (evt is BattleFinishedGameEvent)
                {
                    HandleBattleFinishedEvent((BattleFinishedGameEvent)evt);
                }
                else if (evt is ActionAddedEvent)
                {
                    HandleActionAddedEvent((ActionAddedEvent)evt);
                }
                else if (evt is ActionCompleteEvent)
                {
                    HandleActionCompleteEvent((ActionCompleteEvent)evt);
                }
                else if (evt is ActionFailedEvent)
                {
                    HandleActionFailedEvent((ActionFailedEvent)evt);
                }
                else if (evt is ActionChangedEvent)
                {
                    HandleActionChangedEvent((ActionChangedEvent)evt);
                }
                else if (evt is EffectAddedEvent)
                {
                    HandleEffectAddedEvent((EffectAddedEvent)evt);
                }
                else if (evt is EffectRemovedEvent)
                {
                    HandleEffectRemovedEvent((EffectRemovedEvent)evt);
                }
                else if (evt is TimeSyncEvent)
                {
                    HandleTimeSyncEvent((TimeSyncEvent)evt);
                }
                else if (evt is SpellCardUsedEvent)
                {
                    HandleSpellCardUsedEvent((SpellCardUsedEvent)evt);
                }
                else if (evt is PlannedUnitMovedEvent)
                {
                    HandlePlannedUnitMovedEvent((PlannedUnitMovedEvent)evt);
                }
                else
                {
                    // An event type with no branch here throws, which ends this frame's loop and
                    // leaves the remaining queued events for a later frame.
                    throw new NotImplementedException(evt.GetType().Name);
                }
            }

            // Example: a phaseLifetime of 95 gives 9.5, which is rounded up to 10 before
            // formatting. The traffic line divides bytes by 1000 and shows two decimals, so 2500
            // bytes appears as "2.50 Kb".
            float phasetime = time.phaseLifetime * 0.1f;
            gameScreen.timerText.text = VisUtils.FormatTime((int)Mathf.Ceil(phasetime));
            gameScreen.battlePhaseText.text = time.battlePhase.ToString();
            gameScreen.trafficText.text = (trafficAmount / 1000f).ToString("F") + " Kb";
        }



        #endregion

        #region event handler

        /// <summary>
        /// Asks each entity whether it dies. The ids are collected first and removed after the
        /// loop, because removing from a Dictionary while enumerating its Values throws.
        /// </summary>
        private void ClearDeadEntities()
        {
            List<int> dead = new List<int>();
            foreach (var entity in entities.Values)
            {
                // создаем список Мертвецов
                if (entity.TryToDie()) dead.Add(entity.id);
            }

            foreach (var deadId in dead)
            {
                // очищаем словарь от них
                entities.Remove(deadId);
            }
        }

        /// <summary>
        /// Builds the battle from the start snapshot: the clock, players, local controller,
        /// entities, camera, team banners and fog.
        /// </summary>
        private void HandleBattleStartedEvent(BattleStartedGameEvent gameEvent)
        {
            state = GameState.ProcessCommand;

            GameData gameData = (GameData)gameEvent.gameData;

            time.Init(gameData.tick, gameEvent.timestamp, this);

            // Players are created first because the controller and the team banners read them.
            foreach (var playerData in gameData.players.Values)
            {
                var playerGo = new GameObject("Player " + playerData.id);
                playerGo.transform.parent = this.transform;

                var player = playerGo.AddComponent<Player>();
                player.Initialize(playerData, this);
                
                players.Add(playerData.id, player);
            }

            // Falls back to the player with id 1 when the app user is not in the battle; if no
            // player has id 1, this lookup throws.
            var plr = players.Values.FirstOrDefault(p => p.userId == ClientApplication.instance.appUser.userId);
            if (plr == null)
            {
                plr = players[1];
            }

            appPlayerController.Initialize(plr, this);

            
            // Two passes: every entity is registered before any Initialize runs, so an entity
            // whose data refers to another entity finds it in entities whatever the list order.
            foreach (var entityData in gameData.entities)
            {
                CreateEntity(entityData.entityType, entityData.id);
            }

            foreach (var entityData in gameData.entities)
            {
                entities[entityData.id].Initialize(entityData);
            }

            
            // The camera starts at the local team's observe point and tweens over 2 seconds to its
            // play point; ZoomOut later returns it to the observe point.
            var point1 = appPlayerController.player.teamId == TeamId.TeamA ? mapData.cameraPoints["Player1Observe"] : mapData.cameraPoints["Player2Observe"];
            var point2 = appPlayerController.player.teamId == TeamId.TeamA ? mapData.cameraPoints["Player1"] : mapData.cameraPoints["Player2"];

            var cameraTransform = ClientApplication.instance.cameraController.camera.transform;
            cameraTransform.position = new Vector3(point1.x, point1.y, point1.z);
            cameraTransform.rotation = Quaternion.Euler(point1.rotX, point1.rotY, point1.rotZ);
            iTween.MoveTo(cameraTransform.gameObject, new Vector3(point2.x, point2.y, point2.z), 2);
            iTween.RotateTo(cameraTransform.gameObject, new Vector3(point2.rotX, point2.rotY, point2.rotZ), 2);

            gameScreen.gameObject.SetActive(true);

            InitTextEffects();
          
            // Fog is updated only outside OverTime, where battlePhaseRules is non-null; a team's
            // cube shows when the phase enables fog and that team is not the local player's.
            if (time.battlePhase != BattlePhase.OverTime)
            {
                foreach (var fow in _fogOfWar)
                {
                    fow.Value.SetActive(battlePhaseRules.fogOfWar && appPlayerController.player.teamId != fow.Key);
                }
            }
        }

        /// <summary>
        /// Blocks the UI, disables the controller and pins the clock to the final tick before
        /// zooming out. ZoomOut lifts the block.
        /// </summary>
        private void HandleBattleFinishedEvent(BattleFinishedGameEvent gameEvent)
        {
            UIBlocker.instance.Block();

            appPlayerController.Disable();

            BattleResult gameResult = (BattleResult)gameEvent.battleResult;
            time.Synchronize(gameResult.tick, gameEvent.timestamp);

            // A surrender zooms out at once; any other end reason waits 2 seconds first.
            StartCoroutine(ZoomOut(gameResult.reason == BattleResult.EndReason.PlayerSurrended ? 0 : 2, gameEvent));
        }

        /// <summary>
        /// Moves the camera back to the local team's observe point over 5 seconds, marks the game
        /// Finished and pauses the clock, then shows the result window one second later.
        /// </summary>
        IEnumerator ZoomOut(float delay, BattleFinishedGameEvent gameEvent)
        {
            yield return new WaitForSeconds(delay);

            var cameraTransform = TRApplication.instance.cameraController.transform;
            var cameraPoint = appPlayerController.player.teamId == TeamId.TeamA ? mapData.cameraPoints["Player1Observe"] : mapData.cameraPoints["Player2Observe"];

            iTween.MoveTo(cameraTransform.gameObject, new Vector3(cameraPoint.x, cameraPoint.y, cameraPoint.z), 5);
            iTween.RotateTo(cameraTransform.gameObject, new Vector3(cameraPoint.rotX, cameraPoint.rotY, cameraPoint.rotZ), 5);

            UIBlocker.instance.Unblock();

            state = GameState.Finished;

            time.isPaused = true;

            StartCoroutine(ShowResultWindow(1, gameEvent));
        }

        /// <summary>
        /// The callback passed to the window re-raises the finish event through eventMessenger. It
        /// is skipped if this visualization was disposed while the window was open.
        /// </summary>
        IEnumerator ShowResultWindow(float delay, BattleFinishedGameEvent gameEvent)
        {
            yield return new WaitForSeconds(delay);

            BattleResult gameResult = (BattleResult)gameEvent.battleResult;

            var window = ModalWindow.Create<BattleResultWindow>("Game/UI/BattleResultWindow");
            window.Init(gameResult, this, chestReward, isGoldChest, 
                () =>
                {
                if (!isDisposed)
                    {
                        eventMessenger.Raise(gameEvent);
                    }
                });
        }

        /// <summary>
        /// Action and effect events whose entity id is not in entities, such as entities already
        /// removed as dead, are dropped.
        /// </summary>
        private void HandleActionAddedEvent(ActionAddedEvent gameEvent)
        {
            if (!entities.ContainsKey(gameEvent.actionData.entityId))
            {
                return;
            }
            entities[gameEvent.actionData.entityId].AddAction(gameEvent.actionData);
        }

        /// <summary>
        /// A spawn creates the new entity before the acting entity is looked up, so the spawned
        /// entity is registered even if the actor is gone. CreateEntity throws on a duplicate id.
        /// </summary>
        private void HandleActionCompleteEvent(ActionCompleteEvent gameEvent)
        {
            if (gameEvent.actionData is SpawnActionData)
            {
                SpawnActionData spawnAction = (SpawnActionData)gameEvent.actionData;
                CreateEntity(spawnAction.newEntity.entityType, spawnAction.newEntity.id);
            }

            if (!entities.ContainsKey(gameEvent.actionData.entityId))
            {
                return;
            }
            entities[gameEvent.actionData.entityId].CompleteAction(gameEvent.actionData);
        }

        private void HandleActionFailedEvent(ActionFailedEvent gameEvent)
        {
            if (!entities.ContainsKey(gameEvent.actionData.entityId))
            {
                return;
            }
            entities[gameEvent.actionData.entityId].CancelAction(gameEvent.actionData);
        }

        private void HandleActionChangedEvent(ActionChangedEvent gameEvent)
        {
            // Changed actions are also logged as warnings before being applied.
            Debug.LogWarning(gameEvent);

            if (!entities.ContainsKey(gameEvent.actionData.entityId))
            {
                return;
            }
            entities[gameEvent.actionData.entityId].ChangeAction(gameEvent.actionData);
        }

        private void HandleEffectAddedEvent(EffectAddedEvent gameEvent)
        {
            if (!entities.ContainsKey(gameEvent.effectData.entityId))
            {
                return;
            }
            entities[gameEvent.effectData.entityId].AddEffect(gameEvent.effectData);
        }

        private void HandleEffectRemovedEvent(EffectRemovedEvent gameEvent)
        {
            if (!entities.ContainsKey(gameEvent.entityId))
            {
                return;
            }
            entities[gameEvent.entityId].RemoveEffect(gameEvent.effectId);
        }

        private void HandleTimeSyncEvent(TimeSyncEvent gameEvent)
        {
            time.Synchronize(gameEvent.tick, gameEvent.timestamp);
        }

        /// <summary>
        /// Resets the cooldown of every spell card that player holds, not only the card used. Each
        /// becomes its template cooldown plus the gap between the display tick and the simulation
        /// tick: cooldown 30, tick 105 and simTick 100 give 35. An unknown player id throws.
        /// </summary>
        private void HandleSpellCardUsedEvent(SpellCardUsedEvent gameEvent)
        {
            foreach(var card in players[gameEvent.playerId].spellCards.Values)
            {
                card.cooldown = card.template.cooldown + (time.tick - time.simTick);
            }
        }

        /// <summary>
        /// Moves a planned unit card to the event's slot; if another planned card of the same
        /// player holds that slot, the two swap. Example: a card in slot 2 moved to slot 5, which
        /// another card holds, sends that card to 2 and the moved card to 5. The casts expect unit
        /// card views.
        /// </summary>
        private void HandlePlannedUnitMovedEvent(PlannedUnitMovedEvent gameEvent)
        {
            var plr = players[gameEvent.playerId];
            var plannedCard = plr.plannedUseCards[gameEvent.plannedCardId];

            var existedPlannedCard = plr.plannedUseCards.Values.FirstOrDefault(c => c.data.slotId == gameEvent.slotId);
            if (existedPlannedCard != null)
            {
                existedPlannedCard.data.slotId = plannedCard.data.slotId;
                //если [gameEvent.slotId] слот был занят нашим юнитом, то клиент перемещает его в слот [plannedCard.data.slotId]
                ((PlannedUseUnitCardView)existedPlannedCard).SetPosition(slots.slotsByPlayers[plr.id][existedPlannedCard.data.slotId]);
            }

            plannedCard.data.slotId = gameEvent.slotId;
            ((PlannedUseUnitCardView)plannedCard).SetPosition(slots.slotsByPlayers[plr.id][plannedCard.data.slotId]);
        }

        #endregion

        /// <summary>
        /// Creates the GameObject and component for one entity under entityContainer,
        /// pre-initializes it and registers it by id. HandleBattleStartedEvent applies the entity
        /// data afterwards with Initialize. Unknown types throw, and Dictionary.Add throws on a
        /// duplicate id.
        /// </summary>
        public Entity CreateEntity(EntityType entityType, int id)
        {
            switch (entityType)
            {
                case EntityType.Unit:
                    var unitEntityGo = new GameObject("Unit " + id);
                    unitEntityGo.transform.SetParent(entityContainer, false);
                    var unit = unitEntityGo.AddComponent<UnitEntity>();
                    unit.PreInitialize(id, this);
                    entities.Add(unit.id, unit);

                    return unit;

                case EntityType.Area:
                    var areaEntityGo = new GameObject("Area " + id);
                    areaEntityGo.transform.SetParent(entityContainer, false);
                    var area = areaEntityGo.AddComponent<AreaEntity>();
                    area.PreInitialize(id, this);
                    entities.Add(area.id, area);

                    return area;

                case EntityType.Wall:
                    var wallEntityGo = new GameObject("Wall " + id);
                    wallEntityGo.transform.SetParent(entityContainer, false);
                    var wall = wallEntityGo.AddComponent<WallEntity>();
                    wall.PreInitialize(id, this);
                    entities.Add(wall.id, wall);

                    return wall;
                case EntityType.Player:
                    var playerEntityGo = new GameObject("Player " + id);
                    playerEntityGo.transform.SetParent(entityContainer, false);
                    var player = playerEntityGo.AddComponent<PlayerEntity>();
                    player.PreInitialize(id, this);
                    entities.Add(player.id, player);

                    return player;

                default:
                    throw new System.Exception();

            }
        }

        /// <summary>
        /// Team A uses territory "P1" and team B uses "P2". The cube is scaled to the territory's
        /// size in cells and centred on it: pos.x 0 and size.x 4 give 0 - 0.5 + 2 = 1.5.
        /// </summary>
        private GameObject CreateFogOfWar(TeamId teamId)
        {
            string terrName = teamId == TeamId.TeamA ? "P1" : "P2";
            CellRect territory = mapData.territories[terrName];
            var go = GameObject.CreatePrimitive(PrimitiveType.Cube);
            go.transform.SetParent(transform, false);

            var mat = go.GetComponent<MeshRenderer>();
            mat.material = enemyTerritoryMaterial;

            go.transform.localScale = new Vector3(territory.size.x, 1.5f, territory.size.z);
            go.transform.position = PointToVector3(territory.pos.x - 0.5f + territory.size.x * 0.5f, territory.pos.z - 0.5f + territory.size.z * 0.5f);
            return go;
        }

        /// <summary>
        /// These conversions read mapData width and length, so they work only after Initialize and
        /// before Dispose.
        /// </summary>
        public Vector3 PointToVector3(CellPoint cellPoint)
        {
            return VisUtils.PointToVector3(cellPoint.x, cellPoint.z, mapData.width, mapData.length);
        }

        public Vector3 PointToVector3(float x, float z)
        {
            return VisUtils.PointToVector3(x, z, mapData.width, mapData.length);
        }

        public CellPoint Vector3ToPoint(Vector3 vecPoint)
        {
            return VisUtils.Vector3ToPoint(vecPoint, mapData.width, mapData.length);
        }

        /// <summary>
        /// Shows one banner per team. Each slides in from 2000 units left or right over 0.7
        /// seconds, is destroyed after 3.5 seconds and holds one card view per player of that team.
        /// The method then queues the timed text effects.
        /// </summary>
        private void InitTextEffects()
        {
            var go = UIElement.Create<UIElement>("Game/UI/TextEffects/PlayerA");
            var teamAName = go.rectTransform.Find("Name").GetComponent<TextMeshProUGUI>();
            teamAName.text = "Team A";
            var teamAHeroes = go.rectTransform.Find("Heroes").GetComponent<RectTransform>();

            var teamAHeroController = players.Values.Where((p) => { return p.teamId == TeamId.TeamA; });
            foreach (var h in teamAHeroController)
            {
                PlayerCardView.Create(teamAHeroes);
            }

            iTween.MoveFrom(go.gameObject, iTween.Hash("x", -2000, "islocal", true, "time", 0.7f, "easetype", iTween.EaseType.easeInCubic));
            var destr = go.gameObject.AddComponent<DelayedDestroy>();
            destr.time = 3.5f;


            go = UIElement.Create<UIElement>("Game/UI/TextEffects/PlayerB");
            var teamBName = go.rectTransform.Find("Name").GetComponent<TextMeshProUGUI>();
            teamBName.text = "Team B";
            var teamBHeroes = go.rectTransform.Find("Heroes").GetComponent<RectTransform>();

            var teamBHeroController = players.Values.Where((p) => { return p.teamId == TeamId.TeamB; });
            foreach (var h in teamBHeroController)
            {
                PlayerCardView.Create(teamBHeroes);
            }

            iTween.MoveFrom(go.gameObject, iTween.Hash("x", 2000, "islocal", true, "time", 0.7f, "easetype", iTween.EaseType.easeInCubic));
            destr = go.gameObject.AddComponent<DelayedDestroy>();
            destr.time = 3.5f;

            #region textEffects
            _textEffects.Add(new TextEffectDescription()
            {
                effectId = "Planning2",
                tick = 21,
                lifetime = 3.5f
            });

            // Countdown ticks are measured back from the sum of the Planning and Movement phase
            // times. If those are 100 and 50, startBattleTick is 150, and "3", "2", "1" and
            // "Battle2" fire at ticks 115, 125, 135 and 145.
            int startBattleTick = rules.phases[BattlePhase.Planning].phaseTime + rules.phases[BattlePhase.Movement].phaseTime;
            _textEffects.Add(new TextEffectDescription()
            {
                effectId = "3",
                tick = startBattleTick - 35,
                lifetime = 0.75f
            });
            _textEffects.Add(new TextEffectDescription()
            {
                effectId = "2",
                tick = startBattleTick - 25,
                lifetime = 0.75f
            });
            _textEffects.Add(new TextEffectDescription()
            {
                effectId = "1",
                tick = startBattleTick - 15,
                lifetime = 0.75f
            });
            _textEffects.Add(new TextEffectDescription()
            {
                effectId = "Battle2",
                tick = startBattleTick - 5,
                lifetime = 2.5f
            });
            #endregion
        }

        #region timeObject

        /// <summary>
        /// Updates fog first, then each player's mana and planned-unit visibility, then the
        /// controller. Planned card views are cleared only after the controller has been told of
        /// the Battle phase.
        /// </summary>
        private void OnBattlePhaseChanged()
        {
            if (time.battlePhase != BattlePhase.OverTime)
            {
                foreach (var fow in _fogOfWar)
                {
                    fow.Value.SetActive(battlePhaseRules.fogOfWar && appPlayerController.player.teamId != fow.Key);
                }
            }

            foreach (var plr in players.Values)
            {
                if (battlePhaseRules != null)
                {
                    // Mana changes only when the phase gives a bonus or a player is over the
                    // limit, and the result is capped at manaLimit. Mana 8, bonus 3, limit 10
                    // gives 10; mana 12, bonus 0, limit 10 also gives 10.
                    if (battlePhaseRules.bonusMana != 0 || plr.mana > battlePhaseRules.manaLimit)
                    {
                        var mana = Math.Min(plr.mana + battlePhaseRules.bonusMana, battlePhaseRules.manaLimit);
                        plr.SetMana(mana, -1);
                    }
                }

                plr.RefreshPlannedUnitsVisibility();
            }

            appPlayerController.OnBattlePhaseChanged();

            if (time.battlePhase == BattlePhase.Battle)
            {
                foreach (var plr in players.Values)
                {
                    plr.ClearPlannedUseCardViews();
                }
            }
        }
        /// <summary>
        /// Called by the clock on each tick: players are processed first, then any text effects
        /// scheduled for this tick are shown.
        /// </summary>
        private void OnTick()
        {
            foreach(var plr in players.Values)
            {
                plr.ProcessTick();
            }

            ProcessTextEffects();
        }

        private void ProcessTextEffects()
        {
            // An effect fires only when its tick equals the current tick. i is decremented after
            // RemoveAt so the element that shifts into index i is not skipped.
            for (int i = 0; i < _textEffects.Count; i++)
            {
                if (_textEffects[i].tick != time.tick)
                    continue;

                ShowTextEffect(_textEffects[i]);
                _textEffects.RemoveAt(i--);
            }
        }

        /// <summary>
        /// Loads the prefab named by effectId, scales it up from zero over 0.2 seconds and destroys
        /// it after lifetime seconds. The camera shakes only when shakePower is positive.
        /// </summary>
        public UIElement ShowTextEffect(TextEffectDescription effectDesc)
        {
            var textEffect = UIElement.Create<UIElement>("Game/UI/TextEffects/" + effectDesc.effectId);
            iTween.ScaleFrom(textEffect.gameObject, Vector3.zero, 0.2f);

            var destr = textEffect.gameObject.AddComponent<DelayedDestroy>();
            destr.time = effectDesc.lifetime;

            if (effectDesc.shakePower > 0)
            {
                TRApplication.instance.cameraController.Shake(effectDesc.shakePower, effectDesc.shakeTime);
            }

            return textEffect;
        }

        #endregion

        #region IDisposable

        /// <summary>
        /// Runs once; later calls return at once. State is set to Disposed first, entities are
        /// disposed before players, and the tick handler is removed before the clock is disposed.
        /// </summary>
        public override void Dispose()
        {
            if (isDisposed)
                return;

            state = GameState.Disposed;

            _textEffects.Clear();

            if (_gameEventListener != null)
            {
                // The log divides by 1024 rather than the 1000 used on screen, so 2048 bytes logs
                // as "2.00 Kb".
                Debug.Log("Traffic size: " + (trafficAmount / 1024f).ToString("F") + " Kb");

                _gameEventListener.Dispose();
                _gameEventListener = null;
            }

            if (appPlayerController != null)
            {
                appPlayerController.Dispose();
                appPlayerController = null;
            }

            foreach (var fow in _fogOfWar.Values)
            {
                UnityEngine.Object.Destroy(fow);
            }
            _fogOfWar.Clear();

            foreach (var o in entities.Values)
            {
                o.Dispose();
            }
            entities.Clear();

            foreach (var p in players.Values)
            {
                p.Dispose();
            }
            players.Clear();

            if (board != null)
            {
                board.Dispose();
                board = null;
            }

            if (time != null)
            {
                time.onTick -= OnTick;
                time.Dispose();
                time = null;
            }

            if (gameScreen != null)
            {
                gameScreen.Dispose();
                gameScreen = null;
            }

            staticGameData = null;
            mapData = null;
            entityContainer = null;
            entityViewContainer = null;

            battleDescription = null;
            rules = null;

            base.Dispose();
        }

        #endregion
    }
}
