using SyroLio.Core;

namespace RBR.Net.States
{
	/// <summary>
	/// A state or command on RBRApp's state machine. It lives on RBRApp's GameObject, so PUN's callbacks reach it.
	/// </summary>
	public abstract class RBRState : StateCommand
	{
		protected RBRApp App => MonoSingleton<RBRApp>.Instance;
	}
}
