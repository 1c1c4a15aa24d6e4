/*
 * Base for game scene states, giving them the controller on the same object and its model and
 * view, each looked up on every access.
 */
using SyroLio.Core;
using RBR.UI.Game;

namespace RBR.UI.Game.States
{
	public abstract class GameState : StateCommand 
	{
		public GameSceneController Controller { get { return GetComponent<GameSceneController> (); } }

		public GameModel Model { get { return Controller.Model; } }

		public GameSceneView View { get { return Controller.View; } }
	}
}
