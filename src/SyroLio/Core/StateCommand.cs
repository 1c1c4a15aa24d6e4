using System.Collections.Generic;

namespace SyroLio.Core
{
    /// <summary>
    /// A state of a StateMachine or a command running beside it: a component that starts with
    /// OnStart, ends with FinishCommand and is released once (OnReleaseResources, then removed).
    /// </summary>
    public abstract class StateCommand : MonoScheduledBehaviour
    {
        private StateMachine _machine;
        private StateCommand _owner;
        private List<StateCommand> _commands;
        private bool _released;

        public AsyncToken<StateCommand> AsyncToken { get; } = new AsyncToken<StateCommand>();

        /// <param name="machine">The machine this is the state of, or null for a command.</param>
        /// <param name="owner">The state that executed this command; it releases the command with itself.</param>
        internal void Begin(StateMachine machine, StateCommand owner, object[] args)
        {
            // A state replaced while its Changed event ran never starts.
            if (_released)
            {
                return;
            }

            _machine = machine;
            _owner = owner;
            if (owner != null)
            {
                (owner._commands ??= new List<StateCommand>()).Add(this);
            }

            OnStart(args);
        }

        protected virtual void OnStart(params object[] args)
        {
        }

        protected virtual void OnReleaseResources()
        {
        }

        /// <summary>
        /// Completes the token, releases this and, for the current state, tells the container. After a
        /// release (e.g. the state was replaced) only the token is completed, if it has not been.
        /// </summary>
        protected void FinishCommand(bool success)
        {
            AsyncToken.Complete(this, success);
            if (_released)
            {
                return;
            }

            Release();
            _machine?.OnStateFinished(this);
        }

        public void FinishCommandWithFault()
        {
            FinishCommand(false);
        }

        internal void Release()
        {
            if (_released)
            {
                return;
            }

            ReleaseResources();
            // Removed at once: GetComponent lookups and collision messages must no longer find it.
            DestroyImmediate(this);
        }

        private void ReleaseResources()
        {
            _released = true;
            _owner?._commands.Remove(this);
            if (_commands != null)
            {
                foreach (var command in _commands.ToArray())
                {
                    command.Release();
                }
            }

            OnReleaseResources();
        }

        private void OnDestroy()
        {
            if (!_released)
            {
                ReleaseResources();
            }
        }
    }
}
