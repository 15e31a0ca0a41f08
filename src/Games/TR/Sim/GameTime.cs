using System;
using System.Diagnostics;
using Games.TR.Data;

namespace Games.TR.Sim
{
	/// <summary>
	/// The battle's clock: MagicNumbers.ticksPerSecond ticks for every second of the clock. The
	/// phases of the rules follow one another in their order, each for its phaseTime in ticks, and
	/// OverTime comes after the last. With phase times 1, 100 and 600 that is BonusUnit at tick 0,
	/// Planning from tick 1, Battle from 101 and OverTime from 701.
	/// </summary>
	public class GameTime
	{
		private GameSimulation _simulation;
		private bool _isStarted;
		private double _startTime;
		private double _pauseTime;

		public GameTime(GameSimulation simulation)
		{
			_simulation = simulation;
			clock = () => Stopwatch.GetTimestamp() / (double)Stopwatch.Frequency;
			battlePhase = GetBattlePhase(tick);
		}

		/// <summary>
		/// The clock in seconds; a test replaces it with one it steps itself.
		/// </summary>
		public Func<double> clock;

		public int tick { get; private set; }
		public BattlePhase battlePhase { get; private set; }
		public bool isPaused { get; private set; }
		public bool isDisposed { get; private set; }

		public void Start()
		{
			_startTime = clock();
			_isStarted = true;
		}

		/// <summary>
		/// Moves on by one tick when one is due and returns true; the caller runs the tick and asks
		/// again until it returns false.
		/// </summary>
		public bool Update()
		{
			if (!_isStarted || isPaused)
				return false;

			var dueTick = (int)Math.Floor((clock() - _startTime) * MagicNumbers.ticksPerSecond);
			if (tick >= dueTick)
				return false;

			tick++;
			var newBattlePhase = GetBattlePhase(tick);
			if (newBattlePhase != battlePhase)
			{
				battlePhase = newBattlePhase;
				_simulation.eventMessenger.Raise(new BattlePhaseChangedEvent { battlePhase = battlePhase });
			}
			return true;
		}

		/// <summary>
		/// No tick is due while paused, and the paused time does not count afterwards.
		/// </summary>
		public void SetPause(bool pause)
		{
			if (pause == isPaused)
				return;

			isPaused = pause;
			if (pause)
				_pauseTime = clock();
			else
				_startTime += clock() - _pauseTime;
		}

		private BattlePhase GetBattlePhase(int atTick)
		{
			var phaseEnd = 0;
			foreach (var pair in _simulation.rules.phases)
			{
				phaseEnd += pair.Value.phaseTime;
				if (atTick < phaseEnd)
					return pair.Key;
			}

			return BattlePhase.OverTime;
		}

		public void Dispose()
		{
			if (isDisposed)
				return;

			isDisposed = true;
			_simulation = null;
			clock = null;
		}
	}
}
