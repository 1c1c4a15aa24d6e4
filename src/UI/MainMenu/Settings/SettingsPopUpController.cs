using SyroLio.UI;
using UnityEngine.UI;

namespace RBR.UI.MainMenu.Settings
{
	/// <summary>
	/// The sound switch, saved in the app model; one switch controls both effects and music.
	/// </summary>
	public sealed class SettingsPopUpController : UIPopUpController
	{
		public Toggle SoundToggle;
		public Button CloseButton;

		protected override void OnStart(object[] args)
		{
			base.OnStart(args);

			// Set before the listener is added, so showing the saved value saves nothing.
			SoundToggle.isOn = AppController.Instance.Model.IsSoundOn;

			SoundToggle.onValueChanged.AddListener(OnSoundClicked);
			CloseButton.onClick.AddListener(Close);
		}

		protected override void OnClose()
		{
			base.OnClose();
			SoundToggle.onValueChanged.RemoveListener(OnSoundClicked);
			CloseButton.onClick.RemoveListener(Close);
		}

		private void OnSoundClicked(bool isOn)
		{
			AppController.Instance.Model.IsSoundOn = isOn;
			AppController.Instance.Model.SetChanged();

			SoundManager.Instance.IsSoundEffectEnabled = isOn;
			SoundManager.Instance.IsBackgroundMusicEnabled = isOn;
		}

		protected override void OnAndroidBackButtonClicked()
		{
			base.OnAndroidBackButtonClicked();
			Close();
		}
	}
}
