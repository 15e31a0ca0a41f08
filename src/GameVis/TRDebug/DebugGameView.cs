/*
 * Debug view that mirrors unit entities as capsule primitives. Initialize subscribes to the
 * simulation's event messenger for unit creation, unit disposal and game disposal. A creation
 * event adds a capsule to the unit map, a disposal event destroys it, and each frame Update moves
 * every capsule to its unit's cell. When the game is disposed, this view disposes too: it
 * unsubscribes and destroys the capsules that remain.
 */
using UnityEngine;
using System.Collections.Generic;
using Framework.Common;
using Framework.GameCore.Data;
using ClientFramework;
using ClientFramework.App;
using Games.TR.Data;
using Games.TR.Sim;
using Games.TR.Sim.Entities;
using Games.TR.Sim.Components;
using GameVis.TR;


namespace GameVis.TRDebug
{
    public class DebugGameView: PumpBehaviour
    {
        public GameSimulation _gameSimulation;
        public GameVisualization _gameVisualization;
        public Dictionary<UnitEntity, GameObject> _unitViews = new Dictionary<UnitEntity, GameObject>();
        
        public DebugGameView()
        {
        }

        public void Initialize(GameSimulation gameSimulation, GameVisualization gameVisualization)
        {
            _gameSimulation = gameSimulation;
            _gameVisualization = gameVisualization;
            
            // Only units created after these listeners are registered get capsules.
            _gameSimulation.eventMessenger.AddListener((int)TREventType.GameDisposing, OnGameDisposing);
            _gameSimulation.eventMessenger.AddListener((int)EntityEventType.Created, OnEntityCreated);
            _gameSimulation.eventMessenger.AddListener((int)EntityEventType.Disposed, OnEntityDisposed);
            
            Initialize();
        }

        protected override void Update()
        {
            foreach (var kv in _unitViews)
            {
                var unit = kv.Key;
                var go = kv.Value;
                var t = go.transform;
                // Each capsule follows its unit's cell position, converted with the simulation's
                // map size.
                t.position = PointToVector3(unit.body.pos);
            }
        }

        public Vector3 PointToVector3(CellPoint cellPoint)
        { 
            return VisUtils.PointToVector3(cellPoint.x, cellPoint.z, _gameSimulation.mapData.width, _gameSimulation.mapData.length);
        }

        private void OnGameDisposing(IEvent e)
        {
            Dispose();
        }

        private void OnEntityCreated(IEvent e)
        {
            var entityEvent = (EntityEvent)e;
            if (entityEvent.entity.entityType != EntityType.Unit)
                return;
            var entity = (UnitEntity)entityEvent.entity;
            var go = GameObject.CreatePrimitive(PrimitiveType.Capsule);
            var unitBody = (UnitBodyComponent)entity.body;
            // Capsule scale is half the unit body size, e.g. size 2 gives scale 1.
            go.transform.localScale = Vector3.one * (unitBody.size * 0.5f);
            go.transform.position = PointToVector3(entity.body.pos);
            // Dictionary.Add throws if the same unit is reported as created twice.
            _unitViews.Add(entity, go);
        }

        private void OnEntityDisposed(IEvent e)
        {
            var entityEvent = (EntityEvent)e;
            if (entityEvent.entity.entityType != EntityType.Unit)
                return;
            var entity = (UnitEntity)entityEvent.entity;
            // Units without a capsule are ignored.
            if (!_unitViews.ContainsKey(entity))
                return;
            MonoBehaviour.Destroy(_unitViews[entity]);
            _unitViews.Remove(entity);
        }

        public override void Dispose()
        {
            if (isDisposed)
                return;
            // Removing the listeners stops the messenger from calling into this disposed view.
            if (_gameSimulation != null)
            {
                _gameSimulation.eventMessenger.RemoveListener((int)TREventType.GameDisposing, OnGameDisposing);
                _gameSimulation.eventMessenger.RemoveListener((int)EntityEventType.Created, OnEntityCreated);
                _gameSimulation.eventMessenger.RemoveListener((int)EntityEventType.Disposed, OnEntityDisposed);
                _gameSimulation = null;
            }
            _gameVisualization = null;
        
            foreach (var entityView in _unitViews.Values)
            {
                // Unity defers Destroy to the end of the frame, and the map is cleared right after
                // so no stale entries remain.
                MonoBehaviour.Destroy(entityView);
            }
            
            _unitViews.Clear();
            base.Dispose();
        }
    }
}
