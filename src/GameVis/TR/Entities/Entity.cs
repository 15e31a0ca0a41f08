/*
 * Base scene object for one game entity. PreInitialize supplies the id and the owning
 * GameVisualization. Initialize then copies player and team from the entity data, lets a subclass
 * build its view through CreateView, and starts the current action if one is given. Each action
 * becomes a child GameObject whose component depends on the action type, and later cancel,
 * complete and change messages find that action by its id. Update drops actions that have disposed
 * themselves, and Dispose tears down the remaining actions and the view before releasing the
 * GameVisualization reference.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ClientFramework;
using Games.TR.Data;
using Games.TR.Data.Actions;
using Games.TR.Data.Entities;
using GameVis.TR.Actions;
using GameVis.TR.Entities.Views;
using UnityEngine;

namespace GameVis.TR.Entities
{
    public class Entity : PumpBehaviour
    {
        /// <summary>
        /// Live actions of this entity; entries leave either in Update once they are disposed, or
        /// all at once in Dispose.
        /// </summary>
        private List<EntityAction> _actions = new List<EntityAction>();

        public int id
        {
            get; private set;
        }

        public EntityType entityType
        {
            get; protected set;
        }

        public int playerId
        {
            get; private set;
        }

        public TeamId teamId
        {
            get; private set;
        }

        public EntityView view
        {
            get; protected set;
        }

        public GameVisualization gameVisualization
        {
            get; private set;
        }
        
        /// <summary>
        /// Must run before Initialize, because subclasses read gameVisualization inside Initialize
        /// and CreateView.
        /// </summary>
        public virtual void PreInitialize(int entityId, GameVisualization gameVisualization)
        {
            this.gameVisualization = gameVisualization;
            id = entityId;
        }

        /// <summary>
        /// Returns false, leaving player, team and view unset, when the inherited parameterless
        /// Initialize refuses; subclasses check this result before their own setup.
        /// </summary>
        public virtual bool Initialize(EntityData entityData)
        {
            if (!Initialize()) return false;

            playerId = entityData.playerId;
            teamId = entityData.teamId;

            // Subclass hook; the base version creates nothing, so view stays null unless a
            // subclass assigns it.
            CreateView(entityData);

            if (entityData.currentAction != null) AddAction(entityData.currentAction);

            return true;
        }

        /// <summary>
        /// A base entity never dies by itself: the result only reports whether it is already
        /// disposed.
        /// </summary>
        public virtual bool TryToDie()
        {
            return isDisposed;
        }
        
        /// <summary>
        /// Each supported type gets its own child GameObject, named from the action id and type and
        /// parented without changing its local transform. Its component is initialized with the
        /// data and this entity before it is tracked. For example, a Move action with id 7 yields a
        /// child named "7 MoveAction".
        /// </summary>
        public virtual void AddAction(ActionData actionData)
        {
            if (actionData.type == EntityActionType.Spawn)
            {
                var entityAction = new GameObject(actionData.id + " SpawnAction");
                entityAction.transform.SetParent(transform, false);

                var spawnAction = entityAction.AddComponent<SpawnAction>();
                spawnAction.Initialize(actionData, this);

                _actions.Add(spawnAction);
            }
            else if (actionData.type == EntityActionType.Move)
            {
                var entityAction = new GameObject(actionData.id + " MoveAction");
                entityAction.transform.SetParent(transform, false);

                var moveAction = entityAction.AddComponent<MoveAction>();
                moveAction.Initialize(actionData, this);

                _actions.Add(moveAction);
            }
            else if (actionData.type == EntityActionType.Hit)
            {
                var entityAction = new GameObject(actionData.id + " HitAction");
                entityAction.transform.SetParent(transform, false);

                var hitAction = entityAction.AddComponent<HitAction>();
                hitAction.Initialize(actionData, this);

                _actions.Add(hitAction);
            }
            else if (actionData.type == EntityActionType.SplashHit)
            {
                var entityAction = new GameObject(actionData.id + " SplashHitAction");
                entityAction.transform.SetParent(transform, false);

                var hitAction = entityAction.AddComponent<SplashHitAction>();
                hitAction.Initialize(actionData, this);

                _actions.Add(hitAction);
            }
            
            else if (actionData.type == EntityActionType.HitSelf)
            {
                var entityAction = new GameObject(actionData.id + " HitSelfAction");
                entityAction.transform.SetParent(transform, false);

                var hitAction = entityAction.AddComponent<HitSelfAction>();
                hitAction.Initialize(actionData, this);

                _actions.Add(hitAction);
            }
            else if (actionData.type == EntityActionType.HealAlly)
            {
                var entityAction = new GameObject(actionData.id + " HealAllyAction");
                entityAction.transform.SetParent(transform, false);

                var hitAction = entityAction.AddComponent<HealAllyAction>();
                hitAction.Initialize(actionData, this);

                _actions.Add(hitAction);
            }
            else
            {
                // Any action type not listed above throws, so a new action type needs its own
                // branch here.
                throw new Exception();
            }
        }

        public virtual void CancelAction(ActionData actionData)
        {
            // Lookup is by action id only; if ids repeat, the first tracked match wins.
            var action = _actions.FirstOrDefault(e => e.id == actionData.id);

            if (action == null)
            {
                Debug.LogWarning("CancelAction unknown " + actionData);

                return;
            }

            action.CancelAction();
        }

        /// <summary>
        /// Completion and change both pass the new action data to the same update call on the
        /// matching action; an unknown id only logs a warning.
        /// </summary>
        public virtual void CompleteAction(ActionData actionData)
        {
            var action = _actions.FirstOrDefault(e => e.id == actionData.id);

            if (action == null)
            {
                Debug.LogWarning("CompleteAction unknown " + actionData);

                return;
            }

            action.UpdateActionData(actionData);
        }

        public virtual void ChangeAction(ActionData actionData)
        {
            var action = _actions.FirstOrDefault(e => e.id == actionData.id);

            if (action == null)
            {
                Debug.LogWarning("ChangeAction unknown " + actionData);

                return;
            }

            action.UpdateActionData(actionData);
        }

        /// <summary>
        /// Empty hooks for subclasses; the base entity ignores effects.
        /// </summary>
        public virtual void AddEffect(Games.TR.Data.Effects.EffectData effectData)
        {
        }

        public virtual void RemoveEffect(int effectId)
        {
        }
        
        protected override void Update()
        {
            // Collected into a separate list first, because removing from _actions while Where is
            // still enumerating it would break the enumeration.
            var destroyedActions = _actions.Where(entityAction => entityAction.isDisposed).ToList();

            foreach (var destroyedAction in destroyedActions)
            {
                _actions.Remove(destroyedAction);
            }

            base.Update();
        }
        
        protected virtual void CreateView(EntityData entityData)
        {
        }

        /// <summary>
        /// Guarded by isDisposed, so a second call does nothing. The shown subclasses release their
        /// own parts first and call this last, because it clears gameVisualization.
        /// </summary>
        public override void Dispose()
        {
            if (isDisposed) return;

            foreach (var entityAction in _actions)
            {
                entityAction.Dispose();
            }

            _actions.Clear();

            if (view != null)
            {
                view.Dispose();
                view = null;
            }

            gameVisualization = null;

            base.Dispose();
        }
    }
}
