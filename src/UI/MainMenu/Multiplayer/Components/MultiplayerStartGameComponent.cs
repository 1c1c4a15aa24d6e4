/*
 * A panel holding a StartGame button alongside the inherited close button and message.
 */
using UnityEngine.UI;

namespace RBR.UI.MainMenu.Multiplayer.Components
{
	public sealed class MultiplayerStartGameComponent : MultiplayerPopUpComponent
	{
		public Button StartGame;
	}
}
