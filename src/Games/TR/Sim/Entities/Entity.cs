/*
 * Base for every simulation object. An entity owns components keyed by type, a list of effects,
 * one timed current action and a queue of instant actions, and it reports changes through its
 * EventMessenger. Each ProcessTick first ticks every component, then effects (only in the Battle
 * phase), then actions. Initialize must be called once to obtain an id from the entity manager.
 * Dispose tears everything down and unregisters the entity only if that id was assigned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Framework.Common;
using Framework.Common.Tasks;
using Games.TR.Data;
using Games.TR.Data.Entities;
using Games.TR.Data.Events;
using Games.TR.Sim.Actions;
using Games.TR.Sim.Components;
using Games.TR.Sim.Effects;

namespace Games.TR.Sim.Entities
{
	public abstract class Entity : IDisposable
	{
		private Dictionary<byte, EntityComponent> _components = new Dictionary<byte, EntityComponent>();
		/// <summary>
		/// Actions with zero duration; each is run and finalized on the next ProcessActions call.
		/// </summary>
		private List<EntityAction> _instantActions = new List<EntityAction>();
		/// <summary>
		/// Effects still running; finished ones are removed in ProcessEffects.
		/// </summary>
		protected List<EntityEffect> _effects = new List<EntityEffect>();

		/// <summary>
		/// Both counters start at 1 and rise by one per call.
		/// </summary>
		private int _nextActionId = 1;
		private int _nextEffectId = 1;

		protected Entity(EntityType entityType, int playerId, TeamId teamId, GameSimulation simulation)
		{
			this.entityType = entityType;
			this.playerId = playerId;
			this.teamId = teamId;
			this.simulation = simulation;

			eventMessenger = new EventMessenger();
		}

		public int id { get; private set; }
		public TeamId teamId { get; private set; }
		public EntityType entityType { get; private set; }

		public EventMessenger eventMessenger { get; private set; }
		public IEnumerable<KeyValuePair<byte, EntityComponent>> components { get { return _components; } }
		public EntityAction currentAction { get; private set; }
		public GameSimulation simulation { get; private set; }
		public int playerId { get; private set; }

		public abstract EntityData GetData();
		public bool isDisposed { get; private set; }

		public int GetNextActionId()
		{
			return _nextActionId++;
		}

		public int GetNextEffectId()
		{
			return _nextEffectId++;
		}

		public void Initialize()
		{
			// Prevent double initialization

			if (id != 0)
				throw new Exception();

			// The manager hands out the id, which is nonzero from then on and marks the entity as
			// registered.
			id = simulation.entityManager.RegisterEntity(this);
			eventMessenger.Raise(new EntityEvent(101, this));
		}

		/// <summary>
		/// AreaEntity overrides this to also die when its lifetime runs out.
		/// </summary>
		public virtual bool TryToDie()
		{
			return isDisposed;
		}

		#region Components

		public EntityComponent GetComponent(byte componentType)
		{
			return _components.ContainsKey(componentType) ? _components[componentType] : null;
		}

		public TComponent GetComponent<TComponent>(byte componentType)
			where TComponent : EntityComponent
		{
			// A component stored under the type but of another class yields null through the as
			// cast.
			return _components.ContainsKey(componentType) ? _components[componentType] as TComponent : default(TComponent);
		}

		protected void AddComponent(EntityComponent entityComponent)
		{
			// Only one component per type is allowed; adding a second throws.
			if (_components.ContainsKey(entityComponent.type))
				throw new Exception();

			_components.Add(entityComponent.type, entityComponent);
		}

		protected void RemoveComponent(EntityComponent entityComponent)
		{
			if (!_components.ContainsKey(entityComponent.type))
				return;

			// A different instance under the same type is an error; removing the right one also
			// disposes it.
			if (entityComponent != _components[entityComponent.type])
				throw new Exception();

			_components.Remove(entityComponent.type);
			entityComponent.Dispose();
		}

		#endregion

		#region Effects and actions

		public virtual void ProcessTick()
		{
			foreach(var component in _components.Values)
				component.ProcessTick();
			
			ProcessEffects();
			ProcessActions();
		}

		protected void ProcessEffects()
		{
			if (simulation.time.battlePhase != BattlePhase.Battle)
				return;

			// Finished effects are collected first and removed afterwards, since the list cannot
			// change while it is being enumerated.
			var finishedEffects = new List<EntityEffect>();
			foreach(var effect in _effects)
			{
				effect.ProcessTick();
				if (effect.state != TaskState.Running)
					finishedEffects.Add(effect);
			}

			foreach(var effect in finishedEffects)
			{
				_effects.Remove(effect);
				FinalizeEffect(effect);
			}
		}

		public void AddEffect(EntityEffect effect)
		{
			_effects.Add(effect);
			eventMessenger.Raise(new EffectAddedEvent()
			{
				tick = simulation.time.tick,
				effectData = effect.GetData()
			});
		}

		private void FinalizeEffect(EntityEffect effect)
		{
			eventMessenger.Raise(new EffectRemovedEvent()
			{
				tick = simulation.time.tick,
				effectId = effect.id,
				entityId = id
			});

			effect.Dispose();
		}

		protected void ProcessActions()
		{
			if (currentAction != null)
			{
				currentAction.ProcessTick();
				// A finished timed action is reported and cleared, freeing the slot for the next
				// AddAction.
				if (currentAction.state != TaskState.Running)
				{
					FinalizeAction(currentAction);
					currentAction = null;
				}
			}

			// The queue is copied and emptied first, so instant actions added while these run wait
			// for the next tick.
			var instantActions = _instantActions.ToList();
			_instantActions.Clear();
			foreach(var action in instantActions)
			{
				action.ProcessTick();
				// An instant action must finish within its single tick; one still Running throws.
				if (action.state != TaskState.Running)
					FinalizeAction(action);
				else
					throw new Exception();
			}
		}

		public void AddAction(EntityAction action)
		{
			var newAction = action;
			if (action.duration == 0)
			{
				// A finished timed action still in the slot is reported and cleared before the
				// instant one is queued.
				if ((currentAction != null) && (currentAction.state != TaskState.Running))
				{
					FinalizeAction(currentAction);
					currentAction = null;
				}

				_instantActions.Add(newAction);

				eventMessenger.Raise(new ActionAddedEvent()
				{
					tick = simulation.time.tick,
					actionData = action.GetData()
				});
			}
			else
			{
				// Only one timed action runs at a time: adding another while one is Running
				// throws.
				if (currentAction != null)
				{
					if (currentAction.state != TaskState.Running)
					{
						FinalizeAction(currentAction);
						currentAction = null;
					}
					else
						throw new Exception();
				}

				currentAction = action;

				eventMessenger.Raise(new ActionAddedEvent()
				{
					tick = simulation.time.tick,
					actionData = action.GetData()
				});
			}
		}

		private void FinalizeAction(EntityAction action)
		{
			// Complete raises a complete event, and any other state raises a failed event; either
			// way the action is then disposed.
			if (action.state == TaskState.Complete)
			{
				eventMessenger.Raise(new ActionCompleteEvent()
				{
					tick = simulation.time.tick,
					actionData = action.GetData()
				});
			}
			else
			{
				eventMessenger.Raise(new ActionFailedEvent()
				{
					tick = simulation.time.tick,
					actionData = action.GetData()
				});
			}

			action.Dispose();
		}
		#endregion

		public virtual void Dispose()
		{
			if (isDisposed)
				return;
			isDisposed = true;

			if (currentAction != null)
			{
				// A timed action cut off while Running is reported through FinalizeAction; a
				// finished one is disposed without an event.
				if (currentAction.state == TaskState.Running)
					FinalizeAction(currentAction);
				else
					currentAction.Dispose();

				currentAction = null;
			}

			// Instant actions still waiting for their tick are reported as failed as well.
			foreach (var action in _instantActions)
			{
				FinalizeAction(action);
			}
			_instantActions.Clear();

			// Effects are disposed here without an EffectRemovedEvent.
			foreach (var effect in _effects)
			{
				effect.Dispose();
			}
			_effects.Clear();

			foreach(var c in _components.Values)
			{
				c.Dispose();
			}
			_components.Clear();

			// Only an entity that went through Initialize raises its removal event and
			// unregisters. The messenger is disposed last, so events raised during teardown still
			// go out.
			if (id != 0)
			{
				eventMessenger.Raise(new EntityEvent(102, this));

				simulation.entityManager.UnregisterEntity(this);
				simulation = null;
			}

			eventMessenger.Dispose();
			eventMessenger = null;
		}
	}
}
