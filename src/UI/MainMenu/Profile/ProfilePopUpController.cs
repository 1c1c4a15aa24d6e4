/*
 * Shows the player's profile stats and name in a popup and offers account actions that depend on
 * guest status and Facebook login. On start it fills the fields from the app model and subscribes
 * three button handlers, which close removes again. Relogging clears the model's login flags, logs
 * out of Facebook and returns to the splash scene, while registering goes to the splash scene
 * directly. Linking asks the server to link Facebook only after a successful login, and a finished
 * name edit is sent to the server.
 */
using Assets.Source.SyroLio.FacebookService;
using Facebook.Unity;
using SyroLio.Analytics;
using SyroLio.Core;
using SyroLio.UI;
using RBR.Net;
using RBR.UI.Splash;
using UnityEngine;
using UnityEngine.UI;

namespace RBR.UI.MainMenu.Profile
{
    public sealed class ProfilePopUpController : UIPopUpController
    {
        [SerializeField]
        private Text _distanceRun;
        [SerializeField]
        private Text _totalJumps;
        [SerializeField]
        private Text _totalGames;
        [SerializeField]
        private InputField _input;
        [SerializeField]
        private Button _relogButton;
        [SerializeField]
        private Button _linkFacebook;
        [SerializeField]
        private Button _register;
        

        protected override void OnStart(object[] args)
        {
            base.OnStart(args);
            _distanceRun.text = MonoSingleton<AppController>.Instance.Model.Profile.DistanceRun.ToString();
            _totalJumps.text = MonoSingleton<AppController>.Instance.Model.Profile.TotalJumps.ToString();
            _totalGames.text = MonoSingleton<AppController>.Instance.Model.Profile.TotalGames.ToString();
            _input.text = MonoSingleton<AppController>.Instance.Model.Profile.Name;
            _relogButton.onClick.AddListener(OnRelogButtonClicked);
            _linkFacebook.onClick.AddListener(OnLinkFacebookClicked);
            _register.onClick.AddListener(OnRegisterClicked);
            // The link button is shown only while no Facebook session is active.
            _linkFacebook.gameObject.SetActive(!FB.IsLoggedIn);

            AppModel model = MonoSingleton<AppController>.Instance.Model;
            // Registered players lose the register button. Guests instead lose the relog button
            // and the nickname edit button, which is searched among the input's children including
            // inactive ones.
            if (!model.IsPlayerGuest)
            {
                _register.gameObject.SetActive(false);
            }
            else
            {
                _relogButton.gameObject.SetActive(false);
                _input.GetComponentInChildren<Button>(true).gameObject.SetActive(false);
            }
        }

        protected override void OnClose()
        {
            base.OnClose();
            // These remove exactly the listeners added in OnStart, so handlers do not pile up if
            // the buttons are started again.
            _relogButton.onClick.RemoveListener(OnRelogButtonClicked);
            _linkFacebook.onClick.RemoveListener(OnLinkFacebookClicked);
            _register.onClick.RemoveListener(OnRegisterClicked);
        }

        private void OnRegisterClicked()
        {
            LoadScene<SplashSceneController>();
        }

        private void OnLinkFacebookClicked()
        {
            MonoSingleton<FacebookService>.Instance.LogInFacebook(OnFacebookLoggedIn);
        }

        private void OnFacebookLoggedIn(bool isLoggedIn)
        {
            // A failed login does nothing, so no link request is sent.
            if (isLoggedIn)
            {
                MonoSingleton<RBRWebServerGateway>.Instance.LinkFacebookAccount();
            }
        }

        private void OnRelogButtonClicked()
        {
            AppModel model = MonoSingleton<AppController>.Instance.Model;
            // The model is updated and marked changed before the Facebook logout and the scene
            // switch.
            model.IsNewUser = true;
            model.Profile.IsLoggedInWithFacebook = false;
            model.SetChanged();

            MonoSingleton<FacebookService>.Instance.LogOutAndDeletePermissions();

            LoadScene<SplashSceneController>();

        }

        public void OnChangeNickButton()
        {
            // The field is unlocked only here and is locked again once editing ends.
            _input.interactable = true;
            _input.ActivateInputField();
        }

        public void OnEndEditInput()
        {
            MonoSingleton<RBRWebServerGateway>.Instance.UpdatePlayerName(_input.text, OnNameUpdated);
            // The field is locked as soon as the request starts, not when the server answers.
            _input.interactable = false;
        }

        void OnNameUpdated()
        {

        }

        protected override void OnAndroidBackButtonClicked()
        {
            base.OnAndroidBackButtonClicked();
            Close();
        }

    }
}
