/*
 * The panel for an unjoinable game: NewGame starts a random search, Later closes.
 */
using UnityEngine.UI;

namespace RBR.UI.MainMenu.Multiplayer.Components
{
	public sealed class MultiplayerGameUnavailableComponent : MultiplayerPopUpComponent
	{
		public Button NewGame;
		public Button Later;
	}
}
