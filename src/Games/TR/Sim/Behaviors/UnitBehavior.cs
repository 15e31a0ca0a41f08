/*
 * Drives a unit each tick through a chain of three steps, where each step must return Complete
 * before the next one runs. First it picks or keeps a target, then it walks there through a
 * MovementBehavior, then it strikes with the unit's AttackComponent. The target and the movement
 * behavior are state kept across ticks. Any change of target disposes the movement behavior, so a
 * new one is built toward the new target. Target searches, and retries after a failed walk, are
 * rate-limited by simulation tick.
 */
using System.Linq;
using Framework.Common.Tasks;
using Games.TR.Data;
using Games.TR.Data.Static.Actions;
using Games.TR.Sim.Actions;
using Games.TR.Sim.Entities;

namespace Games.TR.Sim.Behaviors
{
	public class UnitBehavior : EntityBehavior
	{
		/// <summary>
		/// Tick of the last full target search; CheckTarget does not search again until three ticks
		/// have passed.
		/// </summary>
		private int _lastTargetSearchTime;
		/// <summary>
		/// Tick at which the last MovementBehavior ended in Failed; no new one is built for ten
		/// ticks after it.
		/// </summary>
		private int _lastMovementFailTime;

		private MovementBehavior _movementBehavior;

		public UnitBehavior(UnitEntity entity)
			: base (entity)
		{
			this.unit = entity;
		}

		public UnitEntity unit { get; private set; }
		public Target target { get; private set; }

		public override TaskState Behave()
		{
			// A dead unit fails at once, before any target or movement work.
			if (unit.health.hitpoints <= 0)
			{
				state = TaskState.Failed;
				return state;
			}

			state = TaskState.Running;

			// Units without a hit template never look for targets and stay Running, doing nothing.
			if (unit.template.hit == null)
				return state;

			state = CheckTarget();
			if (state != TaskState.Complete)
				return state;

			state = MoveToTarget();
			if (state != TaskState.Complete)
				return state;

			state = AttackTarget();
			return state;
		}

		private TaskState CheckTarget()
		{
			// An invalid target is dropped together with the walk that was heading toward it.
			if (target != null && target.IsInvalid())
			{
				DestroyMovementBehavior();
				target = null;
			}

			// A locked target, set once an attack has been issued, is kept without searching
			// again.
			if (target != null && target.isTargetLocked)
				return TaskState.Complete;

			// Searches run at most once every three ticks: after a search at tick 10 the next can
			// run at tick 13. In between, this step succeeds only if a target is already held.
			if (entity.simulation.time.tick < _lastTargetSearchTime + 3)
				return target == null ? TaskState.Failed : TaskState.Complete;

			// While the entity performs any action other than a move, no search is made and the
			// step fails for this tick.
			if (entity.currentAction != null && (!(entity.currentAction is MoveAction)))
				return TaskState.Failed;

			// FindTarget falls back to a WallTarget when no unit is found, so newTarget is never
			// null here.
			Target newTarget = FindTarget();
			// Only a different target replaces the current one, so an unchanged target keeps its
			// movement behavior.
			if (!newTarget.IsSame(target))
			{
				DestroyMovementBehavior();

				target = newTarget;
			}

			_lastTargetSearchTime = entity.simulation.time.tick;
			return TaskState.Complete;
		}

		private Target FindTarget()
		{
			Target target = FindUnitTarget();
			if (target == null)
				target = FindWallTarget();

			return target;
		}

		private Target FindUnitTarget()
		{
			EntityManager em = entity.simulation.entityManager;

			// Single-hit units skip Flying units, while other hit types may pick any enemy unit.
			// Either way the nearest non-disposed enemy within sightRange wins.
			if (unit.template.hit.hitType == HitType.Single)
			{
				var targetUnit = em.units.Values.Where(e => !e.isDisposed && e.teamId != entity.teamId && e.template.unitType != UnitType.Flying && EntityUtils.GetDistance(entity, e) <= unit.template.sightRange).OrderBy(e => EntityUtils.GetDistance(entity, e)).FirstOrDefault();
				if (targetUnit != null)
					return new UnitTarget(targetUnit, unit.template.hitRange);
			}
			else
			{
				var targetUnit = em.units.Values.Where(e => !e.isDisposed && e.teamId != entity.teamId && EntityUtils.GetDistance(entity, e) <= unit.template.sightRange).OrderBy(e => EntityUtils.GetDistance(entity, e)).FirstOrDefault();
				if (targetUnit != null)
					return new UnitTarget(targetUnit, unit.template.hitRange);
			}

			return null;
		}

		private Target FindWallTarget()
		{
			// Takes the first wall found in the manager that belongs to the opposing team.
			TeamId opponentTeamId = MagicNumbers.GetOpponentTeamId(entity.teamId);
			EntityManager em = entity.simulation.entityManager;
			var wallEntity = em.walls.Values.FirstOrDefault(w => w.teamId == opponentTeamId);
			return new WallTarget(wallEntity, unit.template.hitRange, unit);
		}

		private TaskState MoveToTarget()
		{
			// Once the target counts as reached, the walk is torn down and the chain goes on to
			// attack in the same tick.
			if (target.IsReached(unit))
			{
				DestroyMovementBehavior();
				return TaskState.Complete;
			}

			// A unit with zero step duration cannot move, so an unreached target fails this step.
			if (unit.template.moveStepDuration == 0)
				return TaskState.Failed;

			if (_movementBehavior == null)
			{
				// After a failed walk at tick 50, no new MovementBehavior is made before tick 60.
				if (entity.simulation.time.tick < _lastMovementFailTime + 10)
					return TaskState.Failed;

				_movementBehavior = new MovementBehavior(unit, target);
			}

			_movementBehavior.Behave();

			// A finished walk, Complete or Failed, is disposed and its state passed up; Complete
			// lets AttackTarget run on this same tick.
			if (_movementBehavior.state != TaskState.Running)
			{
				var state = _movementBehavior.state;

				if (_movementBehavior.state == TaskState.Failed)
					_lastMovementFailTime = entity.simulation.time.tick;

				DestroyMovementBehavior();

				return state;
			}

			return TaskState.Running;
		}

		private TaskState AttackTarget()
		{
			// An action already in progress, such as a previous hit, blocks a new hit.
			if (entity.currentAction != null)
				return TaskState.Failed;

			// A cooldown still counting down keeps the behavior Running without hitting, which
			// also keeps DoHit from throwing.
			if (unit.attack.cooldown > 0)
				return TaskState.Running;

			if (target is UnitTarget)
			{
				var unitTarget = (UnitTarget)target;
				// Locking the target makes CheckTarget keep it on later ticks instead of searching
				// for a nearer one.
				target.isTargetLocked = true;

				unit.attack.DoHit(unitTarget.target);
			}
			else if (target is WallTarget)
			{
				var wallTarget = (WallTarget)target;
				target.isTargetLocked = true;

				unit.attack.DoHit(wallTarget.target);
			}
			else
				return TaskState.Failed;

			// Returns Running after a hit so the whole chain repeats next tick.
			return TaskState.Running;
		}

		private void DestroyMovementBehavior()
		{
			if (_movementBehavior != null)
			{
				_movementBehavior.Dispose();
				_movementBehavior = null;
			}
		}

		/// <summary>
		/// Disposes the walk first, then drops the unit and target references before the base
		/// cleanup.
		/// </summary>
		public override void Dispose()
		{
			if (isDisposed)
				return;

			DestroyMovementBehavior();
			unit = null;
			target = null;

			base.Dispose();
		}
	}
}
