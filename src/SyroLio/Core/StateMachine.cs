using System;

namespace SyroLio.Core
{
    /// <summary>
    /// Runs one state at a time, and commands beside it, as components of the container's GameObject.
    /// </summary>
    public class StateMachine
    {
        private readonly IStateMachineContainer _container;

        public StateMachine(IStateMachineContainer container)
        {
            _container = container;
        }

        public StateCommand State { get; private set; }

        public event Action<StateMachine> Changed;

        public void ApplyState<T>(params object[] args) where T : StateCommand
        {
            State?.Release();
            var state = _container.GameObject.AddComponent<T>();
            State = state;
            Changed?.Invoke(this);
            state.Begin(this, null, args);
        }

        /// <summary>Starts a command beside the current state; the state releases it when it goes.</summary>
        public T Execute<T>(params object[] args) where T : StateCommand
        {
            var command = _container.GameObject.AddComponent<T>();
            command.Begin(null, State, args);
            return command;
        }

        internal void OnStateFinished(StateCommand state)
        {
            if (State != state)
            {
                return;
            }

            State = null;
            _container.Next(state);
        }
    }
}
