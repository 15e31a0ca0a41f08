using System;
using System.Collections.Generic;

namespace Framework.Common
{
    /// <summary>
    /// States with an enter action, which gets SetState's parameter, and an exit action. Setting a
    /// state exits the current one first; setting the current state again, or a state that was
    /// not added (as after Clear), does nothing.
    /// </summary>
    public class StateMachine<T>
    {
        private class State
        {
            public Action<object> onEnter;
            public Action onExit;
        }

        private readonly Dictionary<T, State> _states = new Dictionary<T, State>();
        private bool _hasState;

        public T currentState { get; private set; }

        public void Add(T state, Action<object> onEnter = null, Action onExit = null)
        {
            _states.Add(state, new State { onEnter = onEnter, onExit = onExit });
        }

        public void SetState(T state, object param = null)
        {
            State next;
            if ((_hasState && EqualityComparer<T>.Default.Equals(currentState, state)) || !_states.TryGetValue(state, out next))
            {
                return;
            }

            if (_hasState && _states[currentState].onExit != null)
            {
                _states[currentState].onExit();
            }

            currentState = state;
            _hasState = true;
            if (next.onEnter != null)
            {
                next.onEnter(param);
            }
        }

        /// <summary>
        /// Forgets every state; with exitCurrent the current state's exit action runs first.
        /// </summary>
        public void Clear(bool exitCurrent)
        {
            if (exitCurrent && _hasState && _states[currentState].onExit != null)
            {
                _states[currentState].onExit();
            }
            _states.Clear();
            _hasState = false;
        }
    }
}
