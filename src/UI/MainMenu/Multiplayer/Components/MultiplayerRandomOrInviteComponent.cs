/*
 * A panel offering either a random-opponent search or a Facebook friend invite.
 */
using UnityEngine.UI;

namespace RBR.UI.MainMenu.Multiplayer.Components
{
	public sealed class MultiplayerRandomOrInviteComponent : MultiplayerPopUpComponent
	{
		public Button RandomPlayer;
		public Button InviteFriend;
	}
}
