 /*
  * Runs one battle. Initialize builds the rules, clock, slots, board, entity manager, players with
  * their castles and AI controllers, and both team walls. Start switches to command processing and
  * raises the battle-started event with a full snapshot. The host then calls Update repeatedly; it
  * sends a time sync about once a second, runs as many ticks as the game time allows, and then
  * applies queued commands. Each tick runs players, then entities, then AI, and checks for a
  * winner. Finish records the result and sets the finished state, which stops further ticks.
  * Dispose tears everything down and does nothing on a second call.
  */
 using System;
 using System.Collections.Generic;
 using System.Linq;
 using Framework.Common;
 using Framework.GameCore;
 using Framework.GameCore.Data;
 using Framework.GameCore.Data.Events;
 using Framework.Photon.Data.Battle;
 using Games.TR.Core;
 using Games.TR.Data;
 using Games.TR.Data.Commands;
 using Games.TR.Data.Events;
 using Games.TR.Data.Static;
 using Games.TR.Data.Static.Actions;
 using Games.TR.Data.Static.Entities;
 using Games.TR.Sim.Actions;
 using Games.TR.Sim.AI;
 using Games.TR.Sim.Entities;
 using BattleRules = Games.TR.Data.BattleRules;
 
 namespace Games.TR.Sim
 {
     /// <summary>
 	/// Note: all coordinates are according to RectBoard orientation (x - right, z - top-back (to increase position in game world))
 	/// </summary>
 	public class GameSimulation : IDisposable, IHaveEvents, IGameSimulation
 	{
        #region ==================== Props ====================

		public EventMessenger eventMessenger
	    {
	        get;
	        private set;
	    }

        public string battleId { get; private set; }

		public BattleRules rules { get; private set; }
		/// <summary>
		/// Null during overtime, which has no entry in the phase rules; otherwise these are the
		/// rules for the current phase.
		/// </summary>
		public BattlePhaseRules battlePhaseRules
		{
			get
			{
                return time.battlePhase != BattlePhase.OverTime ? rules.phases[time.battlePhase] : null;
			}
		}

        public BattleResultBase battleResult
        {
            get; 
            private set;
        }
        public GameState state { get; private set; }
        public GameTime time { get; private set; }
        public Dictionary<int, Player> players { get; private set; }

		public StaticGameData staticGameData { get; private set; }
		public MapData mapData { get; private set; }

		public Slots slots { get; private set; }
	    public Board board { get; private set; }

	    public EntityManager entityManager { get; private set; }

		#endregion

		public GameSimulation(string battleId, StaticGameData staticGameData, MapData mapData)
		{
            this.battleId = battleId;
		    this.staticGameData = staticGameData;
			this.mapData = mapData;

			state = GameState.NotInit;
			eventMessenger = new EventMessenger();
		}

        /// <summary>
        /// Wall-clock moment for the next time sync event, set one second ahead by Start and by
        /// each sync.
        /// </summary>
        private DateTime _nextTimeSyncTime;
		private readonly List<AIPlayerController> _aiPlayerControllers = new List<AIPlayerController>();
		/// <summary>
		/// Commands wait here until Update, so AddGameCommand never applies a command immediately.
		/// </summary>
		private readonly Queue<GameCommandBase> _gameCommands = new Queue<GameCommandBase>();
		
		public bool isDisposed { get; private set; }

		#region ==================== Methods ====================

		/// <summary>
		/// Snapshot sent with the battle-started event: the rules are cloned, and each player and
		/// entity adds its own data.
		/// </summary>
		public GameDataBase GetGameData()
		{
			var result = new GameData
			{
				state = state,
				tick = time.tick,
				rules = (BattleRules)rules.MakeClone(),
			};

			result.players = new Dictionary<int, PlayerData>();
			foreach (var player in players)
			{
				result.players.Add(player.Key, player.Value.GetData());	
			}

			result.entities = new List<Games.TR.Data.Entities.EntityData>();
			foreach (var entity in entityManager.entities.Values)
			{
				result.entities.Add(entity.GetData());	
			}

			return result;
		}

	    /// <summary>
	    /// Needs at least two players, each with a known team, and throws before any state is built
	    /// otherwise. Player ids run 1, 2, and so on, in the order the description's player
	    /// dictionary enumerates. Every player gets a castle entity, and AI players also get a
	    /// controller.
	    /// </summary>
	    public void Initialize(BattleDescriptionBase battleDescription)
	    {
	        if (battleDescription.players.Count < 2)
	        {
	            throw new Exception();
	        }

	        foreach (PlayerDescription playerDescr in battleDescription.players.Values)
	        {
	            if (playerDescr.teamId == TeamId.Unknown)
	            {
	                throw new Exception();
	            }
	        }

	        //time
	        rules = (BattleRules) battleDescription.rules;
	        time = new GameTime(this);

	        //slots
	        slots = Slots.Create(rules.playersPerTeam, mapData.width, mapData.length);

	        //board
	        board = new Board(mapData);

            //entityManager
	        entityManager = new EntityManager(this);

	        //players
	        int id = 1;
	        players = new Dictionary<int, Player>();
	        foreach (PlayerDescription description in battleDescription.players.Values)
	        {
	            var player = new Player(id, description, this);
	            players.Add(id, player);

	            //spawn players castle
	            var castle = new PlayerEntity(id, player.teamId, this);
                castle.Initialize();

	            if (description.type == PlayerType.AI)
	            {
	                //Create AI controller
	                var aiController = new AIPlayerController(player.id, player.teamId, this);
	                _aiPlayerControllers.Add(aiController);
	            }

	            id++;
	        }

            //create walls
	        CreateWallEntities();
	    }

        /// <summary>
        /// Creates one wall per team. The references are not kept here; CheckForEndBattle and
        /// Finish find the walls through entityManager.walls.
        /// </summary>
        private void CreateWallEntities()
        {
            //create walls
            var wallA = new WallEntity(TeamId.TeamA, this);
            wallA.Initialize();

            wallA = new WallEntity(TeamId.TeamB, this);
            wallA.Initialize();
        }

		/// <summary>
		/// Call after Initialize: time, rules and the entity manager must exist to start the clock
		/// and take the snapshot.
		/// </summary>
		public void Start()
		{
			state = GameState.ProcessCommand;
            _nextTimeSyncTime = DateTime.Now.AddSeconds(1.0);
		    time.Start();

            var e = new BattleStartedGameEvent { gameData = GetGameData() };
            eventMessenger.Raise(e);	
		}

		/// <summary>
		/// Time sync uses wall-clock time, independent of ticks, and is only sent while the state
		/// is ProcessCommand.
		/// </summary>
		public void Update()
		{
            if (state == GameState.ProcessCommand)
            {
                //send syncEvent to all players
                if (_nextTimeSyncTime <= DateTime.Now)
                {
                    _nextTimeSyncTime = DateTime.Now.AddSeconds(1.0);
                    var timeSyncEvent = new TimeSyncEvent { tick = time.tick, state = state };
                    eventMessenger.Raise(timeSyncEvent);
                }
            }

			// Catches up on every due tick in one call; if a tick finishes the battle, the state
			// change ends the loop at once.
			while (state == GameState.ProcessCommand && time.Update())
			{
                ProcessTick();
			}
            
            //process commands 
			while (state != GameState.Finished && state != GameState.Disposed && _gameCommands.Count > 0)
			{
                ProcessCommand(_gameCommands.Dequeue());
			}
		}

		/// <summary>
		/// Throws when the command targets another room. The callback reports true as soon as the
		/// command is queued, before it is applied.
		/// </summary>
		public void AddGameCommand(GameCommandBase command, Action<bool> onCompleteCallback)
		{
		    if (command.roomId != battleId)
		    {
		        throw new Exception(command.roomId + " " + command);
		    }

			_gameCommands.Enqueue(command);

			if (onCompleteCallback != null)
			{
				onCompleteCallback(true);
			}
		}

        /// <summary>
        /// The end check runs last so it sees the deaths caused during this tick.
        /// </summary>
        private void ProcessTick()
        {
            if (state == GameState.Finished || state == GameState.Disposed)
            {
                //do not forget to stop in subroutines
                return;
            }

            //players
            foreach (var player in players.Values)
            {
                player.ProcessTick();
            }

            //entities
            entityManager.ProcessTick();

            //ai
            foreach (var aiController in _aiPlayerControllers)
            {
                aiController.ProcessTick();
            }

            CheckForEndBattle();
        }

        /// <summary>
        /// Must not run once a result exists; ProcessTick prevents this by returning in the
        /// finished state. A team with no live wall above zero hitpoints loses by domination. Teams
        /// are checked in the order Enum.GetValues returns, so if both walls fall in the same tick,
        /// the first team checked is the loser.
        /// </summary>
        private void CheckForEndBattle()
        {
            if (battleResult != null)
            {
                throw new Exception();
            }
            
            //1: win by destroying opponents wall
		    var teamIds = Enum.GetValues(typeof(TeamId)).Cast<TeamId>();
		    foreach (var teamId in teamIds)
            {
                if (teamId == TeamId.Unknown)
                {
                    continue;
                }

                //check in any case
		        var wall = entityManager.walls.Values.FirstOrDefault(w => !w.isDisposed && w.health.hitpoints > 0 && w.teamId == teamId);
		        if (wall == null)
		        {
		            //Battle is over. Opponent team won
                    battleResult = new BattleResult
		            {
		                winnerTeam = MagicNumbers.GetOpponentTeamId(teamId),
		                reason = BattleResult.EndReason.Domination
		            };
                    Finish();  
                    return;  
		        }
            }
            
		    // Overtime ends the battle with no winner yet, and Finish then decides by wall health.
		    // The unit check below returns because the phase is not Battle.
		    if (time.battlePhase == BattlePhase.OverTime)
            {
                battleResult = new BattleResult
                {
                    winnerTeam = TeamId.Unknown, 
                    reason = BattleResult.EndReason.Timeout
                };
                Finish();
            }
            
            //2: both teams lost all armies
            {
                if (time.battlePhase != BattlePhase.Battle)
                {
                    return;
                }

                // Units of both teams are counted together, so this fires only when no unit at all
                // remains.
                if (!entityManager.units.Any())
                {
                    //Battle is over by reason No army for both teams
                    battleResult = new BattleResult
                    {
                        winnerTeam = TeamId.Unknown, 
                        reason = BattleResult.EndReason.Timeout
                    };
                    Finish();  
                }
            }
        }

        /// <summary>
        /// Each team's score is its wall's hitpoints, or 0 if the wall is gone. For a timeout with
        /// TeamA at 300 and TeamB at 250, TeamA wins; at equal health the winner stays Unknown.
        /// </summary>
        private void Finish()
        {
            if (battleResult == null)
            {
                throw new Exception();
            }

            state = GameState.Finished;

            var tr = (BattleResult)battleResult;

            //scores
            tr.teamScores = new Dictionary<TeamId, int>();
            var castleA = entityManager.walls.Values.FirstOrDefault(w => !w.isDisposed && w.teamId == TeamId.TeamA);
            tr.teamScores.Add(TeamId.TeamA, castleA != null ? castleA.health.hitpoints : 0);
			var castleB = entityManager.walls.Values.FirstOrDefault(w => !w.isDisposed && w.teamId == TeamId.TeamB);
            tr.teamScores.Add(TeamId.TeamB, castleB != null ? castleB.health.hitpoints : 0);

            //no winner yet: decide by wall health
            if (tr.winnerTeam == TeamId.Unknown)
            {
                tr.winnerTeam = castleA.health.hitpoints > castleB.health.hitpoints
                    ? TeamId.TeamA
                    : (castleA.health.hitpoints < castleB.health.hitpoints ? TeamId.TeamB : TeamId.Unknown);
            }

			//raise event
            tr.teams = new Dictionary<TeamId, List<int>>
            {
                {TeamId.TeamA, new List<int>()},
                {TeamId.TeamB, new List<int>()}
            };
			tr.userIds = new Dictionary<int, string>();
			foreach (var player in players.Values)
			{
				tr.teams[player.teamId].Add(player.id);
				tr.userIds.Add(player.id, player.userId);
			}
            tr.tick = time.tick;

            // Listeners receive a clone, so the stored result cannot be changed through the event.
            var battleEvent = new BattleFinishedGameEvent { battleResult = battleResult.MakeClone() };
            eventMessenger.Raise(battleEvent);

        }

		/// <summary>
		/// Command type codes: 1 is surrender, 2 adds a planned spell card with a position, and 3
		/// moves a planned unit card to a slot; any other type throws.
		/// </summary>
		private void ProcessCommand(GameCommandBase command)
		{
			if (command.type == 2) //use spell card
			{
                var commandUseSpellCard = (UseSpellCardCommand)command;

			    var player = players[command.playerId];
				player.AddPlannedSpellCard(commandUseSpellCard.card, commandUseSpellCard.pos);
			}
			else if (command.type == 3) //move planned unit card
			{
			    var c = (MovePlannedUnitCommand) command;
                var player = players[command.playerId];
			    player.MovePlannedUnitCard(c.plannedCardId, c.slotId);
			}
			else if (command.type == 1) //surrender
			{
			    // Surrender gives the win to the opponent team and finishes at once, so commands
			    // still queued are not applied.
			    var player = players[command.playerId];
                var opponentTeamId = MagicNumbers.GetOpponentTeamId(player.teamId);

                battleResult = new BattleResult
                {
                    winnerTeam = opponentTeamId, 
                    reason = BattleResult.EndReason.PlayerSurrended
                };

                Finish();
			}
            else
            {
                throw new InvalidOperationException("Unknown command " + command.type);
            }
		}

		/// <summary>
		/// Turns an action template into concrete actions queued on the entity; unknown action
		/// types throw.
		/// </summary>
		public void ApplyAction(Entity entity, ActionTemplate actionTemplate, CellPoint point)
		{
			switch (actionTemplate.type)
			{
				case EntityActionType.Spawn:
					var spawnAction = (SpawnActionTemplate) actionTemplate;
					var entityTemplate = staticGameData.entityTemplates[spawnAction.entityTemplate];

					if (entityTemplate.type != EntityType.Unit)
					{
						entity.AddAction(new SpawnAction(entity, entityTemplate, point));
					}
					else
					{
						// Unit spawns are spread over places found near the point, with one spawn
						// action per unit, so the returned list must hold at least amount
						// positions. For an amount of 3, three actions are queued at the first
						// three places.
						var spawnPositions = PathUtils.FindUnitPlaces(point, spawnAction.amount, board.IsCellBlocked);
						for (var i = 0; i < spawnAction.amount; i++)
						{
							entity.AddAction(new SpawnAction(entity, entityTemplate, spawnPositions[i]));
						}						
					}

				break;
				case EntityActionType.Hit:
					var hitAction = (HitActionTemplate)actionTemplate;
					// Only splash hits are supported here; other hit types throw.
					if (hitAction.hitType != HitType.Splash)
					{
						throw new Exception();
					}

					entity.AddAction(new SplashHitAction(entity, point, hitAction.areaSize, hitAction.hitpoints, hitAction.duration));
					break;

				case EntityActionType.HitSelf:
					var hitSelfAction = (HitSelfActionTemplate)actionTemplate;
					entity.AddAction(new HitSelfAction(entity, hitSelfAction.hitpoints, hitSelfAction.duration));
					break;

				case EntityActionType.HealAlly:
					var healAllyAction = (HealAllyActionTemplate)actionTemplate;
					entity.AddAction(new HealAllyAction(entity, point, healAllyAction.areaSize, healAllyAction.hitpoints, healAllyAction.duration));
					break;

				default: 
					throw new Exception();
			}
		}

		#endregion

		/// <summary>
		/// Raises its shutdown event before the messenger is disposed, so listeners still receive
		/// it. Setting the Disposed state makes Update stop ticking and applying commands. Parts
		/// are then disposed and dropped, and the null checks cover a simulation that was never
		/// initialized.
		/// </summary>
		public void Dispose()
		{
			if (isDisposed)
			{
				return;
			}
			isDisposed = true;

			eventMessenger.Raise(new SimpleEvent(8));

            state = GameState.Disposed;

            _gameCommands.Clear();

		    foreach (var aiController in _aiPlayerControllers)
		    {
		        aiController.Dispose();
		    }
		    _aiPlayerControllers.Clear();

		    if (players != null)
		    {
		        foreach (var player in players.Values)
		        {
		            player.Dispose();
		        }
		        players.Clear();
		    }

            if (entityManager != null)
            {
                entityManager.Dispose();
                entityManager = null;
            }

            if (board != null)
            {
                board.Dispose();
                board = null;
            }
            
            if (time != null)
            {
                time.Dispose();
                time = null;
            }

			if (eventMessenger != null)
			{
				eventMessenger.Dispose();
				eventMessenger = null;
			}

			rules = null;
			staticGameData = null;
			mapData = null;
		}
	}
}
