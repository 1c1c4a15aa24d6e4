using UnityEngine;

namespace SyroLio.Core
{
    public static class MonoCommand
    {
        /// <summary>Starts a command on the target, outside any state machine; it is released when it finishes.</summary>
        public static T ExecuteOn<T>(GameObject target, params object[] args) where T : StateCommand
        {
            var command = target.AddComponent<T>();
            command.Begin(null, null, args);
            return command;
        }
    }
}
