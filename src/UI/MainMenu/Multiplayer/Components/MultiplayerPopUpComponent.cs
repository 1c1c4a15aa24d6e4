/*
 * The base multiplayer panel: a close button, plus a message text that ShowMessage replaces
 * whenever the panel is shown.
 */
using UnityEngine;
using UnityEngine.UI;

namespace RBR.UI.MainMenu.Multiplayer.Components
{
	public class MultiplayerPopUpComponent : MonoBehaviour
	{
		public Button Close;
		public Text MessageText;

		public void ShowMessage(string message)
		{
			MessageText.text = message;
		}
	}
}
