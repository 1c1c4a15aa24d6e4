using UnityEngine;

namespace SyroLio.Core
{
    public interface IStateMachineContainer
    {
        /// <summary>The object that the machine's states and commands are added to.</summary>
        GameObject GameObject { get; }

        /// <summary>Called when the current state finishes.</summary>
        void Next(StateCommand previousState);
    }
}
