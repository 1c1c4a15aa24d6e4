using System.Collections.Generic;
using Assets.Source.SyroLio.InAppService;
using SyroLio.UI;
using RBR.Net;
using UnityEngine;
using UnityEngine.UI;

namespace RBR.UI.MainMenu.CoinsShop
{
	/// <summary>
	/// Sells the coin packs through the store; a pack's coins are credited only once it is paid.
	/// </summary>
	public sealed class CoinsShopPopUpController : UIPopUpController
	{
		/// <summary>
		/// Template of the pack buttons: each pack gets a clone beside it, named after its product id.
		/// </summary>
		public Button PackButton;
		public Button CloseButton;

		private readonly List<Button> _packButtons = new List<Button>();

		protected override void OnStart(object[] args)
		{
			base.OnStart(args);

			PackButton.gameObject.SetActive(false);
			foreach (var productId in UnityInAppService.CoinPacks.Keys)
			{
				var packButton = Instantiate(PackButton, PackButton.transform.parent);
				packButton.gameObject.name = productId;
				packButton.gameObject.SetActive(true);
				packButton.onClick.AddListener(() => OnPackClicked(productId));
				_packButtons.Add(packButton);
			}

			CloseButton.onClick.AddListener(Close);
		}

		protected override void OnClose()
		{
			base.OnClose();

			foreach (var packButton in _packButtons)
			{
				Destroy(packButton.gameObject);
			}
			_packButtons.Clear();

			CloseButton.onClick.RemoveListener(Close);
		}

		private void OnPackClicked(string productId)
		{
			UnityInAppService.Instance.BuyProduct(productId, isPaid => OnPackBought(productId, isPaid));
		}

		private void OnPackBought(string productId, bool isPaid)
		{
			if (!isPaid)
			{
				Debug.Log(productId + " was not paid, so no coins were added");
				return;
			}

			RBRWebServerGateway.Instance.UpdatePlayerCoins(UnityInAppService.CoinPacks[productId], true);
		}

		protected override void OnAndroidBackButtonClicked()
		{
			base.OnAndroidBackButtonClicked();
			Close();
		}
	}
}
