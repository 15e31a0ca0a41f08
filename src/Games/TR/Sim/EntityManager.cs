/*
 * Keeps every registered entity by id, with separate id lookups for units and walls, and forwards
 * entity events to the simulation's messenger. Each simulation tick, it ticks a snapshot of live
 * entities, then asks every entity whether it died and removes those from all three lookups. Ids
 * come from a counter that starts at 1.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Framework.Common;
using Framework.GameCore.Data;
using Games.TR.Core;
using Games.TR.Data;
using Games.TR.Sim.Actions;
using Games.TR.Sim.Entities;

namespace Games.TR.Sim
{
    public class EntityManager
    {
        GameSimulation _gameSimulation;
        /// <summary>
        /// Incremented on each registration, so ids are never reused within one manager.
        /// </summary>
        private int _nextEntityId = 1;

        public EntityManager(GameSimulation gameSimulation)
        {
            _gameSimulation = gameSimulation;

            entities = new Dictionary<int, Entity>();
            units = new Dictionary<int, UnitEntity>();
            walls = new Dictionary<int, WallEntity>();
        }

        #region ==================== Props ====================

        public bool isDisposed { get; private set; }
        public Dictionary<int, Entity> entities { get; private set; }
        public Dictionary<int, UnitEntity> units { get; private set; }
        public Dictionary<int, WallEntity> walls { get; private set; }

        #endregion

        #region ==================== Methods ====================

        public void ProcessTick()
        {
            //make copy to avoid iterating changing collection
            var dictionaryCopy = entities.Values.ToList();
            // Entities added during this loop are not in the snapshot and get their first tick
            // next time; entities disposed earlier in the loop are skipped.
            foreach (var entity in dictionaryCopy)
            {
                if (entity.isDisposed)
                {
                    continue;
                }
                entity.ProcessTick();
            }

            ClearDisposedEntities();
        }

        /// <summary>
        /// Rejects an entity whose id is already non-zero. The new id is returned, not written to
        /// the entity. The entity is also indexed as a unit or a wall according to its type, and
        /// its events are listened to.
        /// </summary>
        public int RegisterEntity(Entity entity)
        {
            if (entity.id != 0)
            {
                throw new Exception();
            }
            
            var entityId = _nextEntityId++;

            entities.Add(entityId, entity);
            if (entity.entityType == EntityType.Unit)
            {
                units.Add(entityId, (UnitEntity)entity);
            }
            else if(entity.entityType == EntityType.Wall)
            {
                walls.Add(entityId, (WallEntity)entity);
            }

            entity.eventMessenger.AddAnyEventListener(OnEntityEvent);
            
            return entityId;
        }

        /// <summary>
        /// Only detaches the event listener; the entity stays in the lookups until
        /// ClearDisposedEntities removes it after TryToDie returns true.
        /// </summary>
        public void UnregisterEntity(Entity entity)
        {
            if (!entities.ContainsKey(entity.id))
            {
                throw new Exception();
            }

            entity.eventMessenger.RemoveAnyEventListener(OnEntityEvent);
        }

        /// <summary>
        /// For each non-solid unit, PathUtils picks a place from the unit's position and the
        /// board's blocked cells. A null result throws, and an unchanged position is left alone.
        /// Otherwise the current action is interrupted and a move to the new place is queued.
        /// </summary>
        public void ValidateUnitPositions()
        {
            foreach (var unit in units.Values)
            {
                if (unit.body.isSolidBody)
                {
                    continue;
                }

                var newPos = PathUtils.FindUnitPlace(unit.body.pos, _gameSimulation.board.IsCellBlocked);
                if (newPos == null)
                {
                    throw new Exception(); //in ultra shitcode case can be no space for a unit to move => annihilation
                }

                if (unit.body.pos == newPos)
                {
                    continue;    
                }

                //Interrupt current action
                if (unit.currentAction != null)
                {
                    unit.currentAction.Interrupt();
                }

                //Create and start a new displacement action
                unit.AddAction(new MoveAction(unit, newPos, true));
            }
        }

        /// <summary>
        /// Game events are cloned before being re-raised on the simulation messenger; entity events
        /// are forwarded unchanged, and any other event type is dropped.
        /// </summary>
        private void OnEntityEvent(IEvent e)
        {
            //GameEvent
            var game = e as GameEventBase;
            if (game != null)
            {
                _gameSimulation.eventMessenger.Raise(game.MakeClone());
                return;
            }
            
            //EntityEvent
            var entityEvent = e as EntityEvent;
            if (entityEvent != null)
            {
                _gameSimulation.eventMessenger.Raise(e);
            }
        }

        /// <summary>
        /// Removal happens in a second loop because the dictionaries cannot change while they are
        /// enumerated. The ContainsKey checks cover ids that are in neither the unit nor the wall
        /// lookup.
        /// </summary>
        private void ClearDisposedEntities()
        {
            var entitiesToRemove = new List<int>();
            foreach (var entity in entities.Values)
            {
                var removed = entity.TryToDie();
                if (removed)
                {
                    entitiesToRemove.Add(entity.id);
                }
            }
            
            foreach (var entityId in entitiesToRemove)
            {
                entities.Remove(entityId);
                if (units.ContainsKey(entityId))
                {
                    units.Remove(entityId);
                }
                if (walls.ContainsKey(entityId))
                {
                    walls.Remove(entityId);
                }
            }
        }

        /// <summary>
        /// Disposes every entity from a list snapshot so the loop survives changes to entities
        /// during disposal, then empties all lookups; a second call returns at once.
        /// </summary>
        public void Dispose()
        {
            if (isDisposed)
            {
                return;
            }
            isDisposed = true;

            var entityValues = entities.Values.ToList();
            foreach (var entity in entityValues)
            {
                entity.Dispose();
            }
            entities.Clear();
            units.Clear();
            walls.Clear();

            _gameSimulation = null;
        }

        #endregion
    }
}
