using SyroLio.Core;
using SyroLio.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace RBR.UI.Game.RateUs
{
    public sealed class RateUsPopUpController : UIPopUpController
    {
        [SerializeField] private Button _rateNowButton;
        [SerializeField] private Button _remindLaterButton;
        private string _androidId = "<ANDROID_PACKAGE_ID>";
        private string _iosId = "<IOS_APP_ID>";

        protected override void OnStart(object[] args)
        {
            base.OnStart(args);
            _rateNowButton.onClick.AddListener(OnRateNowClicked);
            _remindLaterButton.onClick.AddListener(OnRemindLaterClicked);
        }

        protected override void OnClose()
        {
            base.OnClose();
            _rateNowButton.onClick.RemoveListener(OnRateNowClicked);
            _remindLaterButton.onClick.RemoveListener(OnRemindLaterClicked);
        }

        private void OnRateNowClicked()
        {
            string uri = string.Empty;
#if UNITY_ANDROID
            uri = "market://details?id=" + _androidId;
#elif UNITY_IPHONE || UNITY_IOS || UNITY_TVOS
			uri = "itms-apps://itunes.apple.com/app/id" + _iosId;
#endif
            if (!string.IsNullOrEmpty(uri))
                Application.OpenURL(uri);

            AppController.Instance.Model.HasRatedApp = true;
            AppController.Instance.Model.SetChanged();
            Close();
        }

        private void OnRemindLaterClicked()
        {
            Close();
        }
    }
}
