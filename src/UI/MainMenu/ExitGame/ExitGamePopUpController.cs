/*
 * Hooks up the two buttons when the pop-up opens and unhooks them when it closes; the Android back
 * button closes the pop-up just as cancel does.
 */
using SyroLio.UI;
using UnityEngine;
using UnityEngine.UI;

namespace RBR.UI.MainMenu.ExitGame
{
	/// <summary>
	/// Asks before leaving the game: confirm quits, cancel goes back to the menu.
	/// </summary>
	public sealed class ExitGamePopUpController : UIPopUpController
	{
		public Button ConfirmButton;
		public Button CancelButton;

		protected override void OnStart(object[] args)
		{
			base.OnStart(args);
			ConfirmButton.onClick.AddListener(OnConfirmClicked);
			CancelButton.onClick.AddListener(Close);
		}

		/// <summary>
		/// Removing the listeners keeps a reopened pop-up from running each handler twice, since
		/// OnStart adds them again.
		/// </summary>
		protected override void OnClose()
		{
			base.OnClose();
			ConfirmButton.onClick.RemoveListener(OnConfirmClicked);
			CancelButton.onClick.RemoveListener(Close);
		}

		private void OnConfirmClicked()
		{
			// Application.Quit does nothing in the Unity editor.
			Application.Quit();
		}

		protected override void OnAndroidBackButtonClicked()
		{
			base.OnAndroidBackButtonClicked();
			Close();
		}
	}
}
