/*
 * A pop-up that wires its close button to Close when it starts and removes that listener after the
 * base close logic has run.
 */
using SyroLio.UI;
using UnityEngine.UI;

namespace Source.RBR.UI.MainMenu.PopUps
{
	public sealed class NotEnoughCoinsPopUpController : UIPopUpController
	{
		public Button OpenCoinsShopButton;
		public Button CloseButton;

		protected override void OnStart(object[] args)
		{
			base.OnStart(args);
			CloseButton.onClick.AddListener(Close);
		}

		protected override void OnClose()
		{
			base.OnClose();
			CloseButton.onClick.RemoveListener(Close);
		}
	}
}
