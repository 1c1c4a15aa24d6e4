using SyroLio.Core;

namespace RBR.States
{
    /// <summary>
    /// The player and the resources are loaded; the splash scene goes on to connect to Photon.
    /// </summary>
    public sealed class AppReadyState : StateCommand
    {
    }
}
