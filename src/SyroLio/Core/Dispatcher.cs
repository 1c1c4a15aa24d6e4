/*
 * Defers actions to the next Update of a singleton component, which the first Post creates if none
 * exists.
 */
using System;
using System.Collections.Generic;

namespace SyroLio.Core
{
    /// <summary>Runs posted actions on its next update, each distinct action once.</summary>
    internal sealed class Dispatcher : MonoSingleton<Dispatcher>
    {
        private readonly List<Action> _posted = new List<Action>();

        internal static void Post(Action action)
        {
            var posted = Instance._posted;
            // Delegate equality means the same method on the same target, posted twice before an
            // update, runs once.
            if (!posted.Contains(action))
            {
                posted.Add(action);
            }
        }

        private void Update()
        {
            // Copied and cleared before running, so actions posted while these run wait for the
            // next frame.
            var actions = _posted.ToArray();
            _posted.Clear();
            foreach (var action in actions)
            {
                action();
            }
        }
    }
}
