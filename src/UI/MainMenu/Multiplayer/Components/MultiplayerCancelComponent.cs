/*
 * The waiting panel; the multiplayer pop-up wires its Cancel button to Close.
 */
using UnityEngine.UI;

namespace RBR.UI.MainMenu.Multiplayer.Components
{
	public sealed class MultiplayerCancelComponent : MultiplayerPopUpComponent
	{
		public Button Cancel;
	}
}
