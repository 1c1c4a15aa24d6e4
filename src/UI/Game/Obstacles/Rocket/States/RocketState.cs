/*
 * Base for rocket states, giving them the RocketController on the same GameObject and that
 * controller's view.
 */
using SyroLio.Core;

namespace RBR.UI.Game.Obstacles.Rocket.States
{
	public class RocketState : StateCommand
	{
		public RocketController Controller
		{
			get { return GetComponent<RocketController>(); }
		}

		public RocketView View
		{
			get { return Controller.View; }
		}
	}
}
