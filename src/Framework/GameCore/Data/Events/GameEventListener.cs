/*
 * Buffers a simulation's game events for polling: the constructor subscribes to every event of its
 * messenger, OnEvent keeps only GameEventBase instances in arrival order, and callers drain them
 * with haveEvents and PopEvent. Dispose unsubscribes and empties the buffer.
 */
using System;
using System.Collections.Generic;
using Framework.Common;

namespace Framework.GameCore.Data.Events
{
    /// <summary>
    /// Keeps a simulation's game events, in the order they were raised, until they are popped;
    /// the simulation's other events are not kept.
    /// </summary>
    public class GameEventListener : IDisposable
    {
        private readonly Queue<IEvent> _events = new Queue<IEvent>();
        private IGameSimulation _simulation;

        public GameEventListener(IGameSimulation simulation)
        {
            _simulation = simulation;
            _simulation.eventMessenger.AddAnyEventListener(OnEvent);
        }

        public bool isDisposed { get; private set; }

        public bool haveEvents
        {
            get { return _events.Count > 0; }
        }

        public IEvent PopEvent()
        {
            // Queue.Dequeue throws on an empty queue, so callers check haveEvents first.
            return _events.Dequeue();
        }

        private void OnEvent(IEvent e)
        {
            if (e is GameEventBase)
            {
                _events.Enqueue(e);
            }
        }

        public void Dispose()
        {
            if (isDisposed)
            {
                return;
            }
            isDisposed = true;

            // The messenger may already be gone, so the listener is removed only when it still
            // exists.
            if (_simulation.eventMessenger != null)
            {
                _simulation.eventMessenger.RemoveAnyEventListener(OnEvent);
            }
            _simulation = null;
            _events.Clear();
        }
    }
}
