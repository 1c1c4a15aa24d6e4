/*
 * The accept/decline panel; the multiplayer pop-up binds its buttons to the challenge handlers.
 */
using UnityEngine.UI;

namespace RBR.UI.MainMenu.Multiplayer.Components
{
	public sealed class MultiplayerAcceptOrDeclineComponent : MultiplayerPopUpComponent
	{
		public Button Accept;
		public Button Decline;
	}
}
