/*
 * Runs the splash scene. It starts the Facebook, purchasing and ads services, shows the disclaimer
 * and wires the login panel. Email, Facebook and guest logins all end in OnLoginSucceeded, which
 * fills AppModel and applies AppLoginState, after a name update for new accounts. The handler on
 * both state machines drives the loading text. When the app is ready it applies the connect state;
 * once online, it joins the lobby and loads the main menu scene. Register hides the login panel
 * behind the registration popup.
 */
using Assets.Source.SyroLio.AdsService;
using Assets.Source.SyroLio.FacebookService;
using Assets.Source.SyroLio.InAppService;
using Facebook.Unity;
using SyroLio.Commands;
using SyroLio.Core;
using SyroLio.UI;
using PlayFab;
using PlayFab.ClientModels;
using RBR.Domain;
using RBR.Net;
using RBR.Net.Commands;
using RBR.Net.States;
using RBR.States;
using RBR.UI.MainMenu;
using RBR.UI.Splash.Components;
using RBR.UI.Splash.Register;
using UnityEngine;

namespace RBR.UI.Splash
{
    [UISceneName("Splash")]
    public sealed class SplashSceneController : UISceneController
    {
        [SerializeField]
        private LoginComponent _loginComponent;

        [SerializeField]
        private LoadingComponent _loadingComponent;

        [SerializeField]
        private DisclaimerComponent _disclaimerComponent;

        protected override void OnStart(params object[] args)
        {
            base.OnStart(args);

            // The services start before any login listener is attached, so they are initialising
            // while the disclaimer shows.
            MonoSingleton<FacebookService>.Instance.InitFacebook();
            MonoSingleton<UnityInAppService>.Instance.InitializePurchasing();
            MonoSingleton<UnityAdsService>.Instance.InitializeAds();

            _disclaimerComponent.ShowDisclaimer();

            _loginComponent.LoginWithEmail.onClick.AddListener(OnLoginWithEmailClick);
            _loginComponent.LoginWithFacebook.onClick.AddListener(OnLoginWithFacebookClick);
            _loginComponent.Register.onClick.AddListener(OnRegisterClick);
            _loginComponent.PlayAsGuest.onClick.AddListener(OnPlayAsGuestClick);
            _loginComponent.NicknameInput.onValueChanged.AddListener(OnUserInputChange);
            _loginComponent.PasswordInput.onValueChanged.AddListener(OnUserInputChange);

            // One handler serves both state machines. It is removed only when RBROnlineState is
            // reached, not in OnReleaseResources.
            MonoSingleton<AppController>.Instance.StateMachine.Changed += OnStateChanged;
            MonoSingleton<RBRApp>.Instance.StateMachine.Changed += OnStateChanged;

            var model = MonoSingleton<AppController>.Instance.Model;

            // Once the model records a non-guest player, the guest option is hidden.
            if (!model.IsPlayerGuest)
            {
                _loginComponent.PlayAsGuest.gameObject.SetActive(false);
            }

            // Prefills the fields from values saved by OnLoginSucceeded here or by
            // RegisterPopUpController.OnLoginResult.
            if (model.IsLoginSaved)
            {
                _loginComponent.NicknameInput.text = model.Nickname;
                _loginComponent.PasswordInput.text = model.Password;
            }
        }

        /// <summary>
        /// Only the UI listeners are removed here; OnStateChanged removes the state machine
        /// handlers.
        /// </summary>
        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();

            _loginComponent.LoginWithEmail.onClick.RemoveListener(OnLoginWithEmailClick);
            _loginComponent.LoginWithFacebook.onClick.RemoveListener(OnLoginWithFacebookClick);
            _loginComponent.Register.onClick.RemoveListener(OnRegisterClick);
            _loginComponent.PlayAsGuest.onClick.RemoveListener(OnPlayAsGuestClick);
            _loginComponent.NicknameInput.onValueChanged.RemoveListener(OnUserInputChange);
            _loginComponent.PasswordInput.onValueChanged.RemoveListener(OnUserInputChange);
        }

        /// <summary>
        /// IsPlayerGuest is set before the request. CreateAccount makes the first run on a device
        /// create an account keyed by the device identifier, which RegisterPopUpController later
        /// reuses for returning guests.
        /// </summary>
        private void OnPlayAsGuestClick()
        {
            AppModel model = MonoSingleton<AppController>.Instance.Model;
            model.IsPlayerGuest = true;

            PlayFabClientAPI.LoginWithCustomID(new LoginWithCustomIDRequest
            {
                CreateAccount = true,
                TitleId = PlayFabSettings.TitleId,
                CustomId = SystemInfo.deviceUniqueIdentifier,
                InfoRequestParameters = new GetPlayerCombinedInfoRequestParams
                {
                    GetPlayerProfile = true,
                    GetUserVirtualCurrency = true,
                    GetUserInventory = true,
                    GetUserData = true
                }
            }, OnLoginSucceeded, OnPlayFabError);
        }

        private void OnRegisterClick()
        {
            _loginComponent.gameObject.SetActive(false);

            // The login panel stays hidden while the popup is open; the responder on the returned
            // command shows it again.
            OpenPopUp<RegisterPopUpController>().AddResponder(new Responder<PopUpOpenCommand>(OnRegisterPopUpClosed));
        }

        private void OnRegisterPopUpClosed(PopUpOpenCommand obj)
        {
            _loginComponent.gameObject.SetActive(true);
        }

        private void OnLoginWithFacebookClick()
        {
            AppModel model = MonoSingleton<AppController>.Instance.Model;
            model.IsPlayerGuest = false;

            MonoSingleton<FacebookService>.Instance.LogInFacebook(OnFacebookLogin);
        }

        /// <summary>
        /// On success, the Facebook access token is exchanged for a PlayFab login that creates the
        /// account if needed. On failure, only a debug line is logged.
        /// </summary>
        private void OnFacebookLogin(bool isLoggedIn)
        {
            if (isLoggedIn)
            {
                PlayFabClientAPI.LoginWithFacebook(new LoginWithFacebookRequest
                {
                    AccessToken = AccessToken.CurrentAccessToken.TokenString,
                    CreateAccount = true,
                    InfoRequestParameters = new GetPlayerCombinedInfoRequestParams
                    {
                        GetPlayerProfile = true,
                        GetUserVirtualCurrency = true,
                        GetUserInventory = true,
                        GetUserData = true
                    }
                }, OnLoginSucceeded, OnPlayFabError);


                MonoSingleton<AppController>.Instance.Model.Profile.IsLoggedInWithFacebook = true;
            }
            else
            {
                Debug.Log("OnFacebookLogin failed");
            }
        }

        private void OnLoginWithEmailClick()
        {
            AppModel model = MonoSingleton<AppController>.Instance.Model;
            model.IsPlayerGuest = false;

            // Only non-empty values are required, and their format is not checked. With either
            // field empty, no request is sent.
            if (_loginComponent.NicknameInput.text != string.Empty && _loginComponent.PasswordInput.text != string.Empty)
            {
                PlayFabClientAPI.LoginWithPlayFab(new LoginWithPlayFabRequest
                {
                    TitleId = PlayFabSettings.TitleId,
                    Username = _loginComponent.NicknameInput.text,
                    Password = _loginComponent.PasswordInput.text,
                    InfoRequestParameters = new GetPlayerCombinedInfoRequestParams
                    {
                        GetPlayerProfile = true,
                        GetUserVirtualCurrency = true,
                        GetUserInventory = true,
                        GetUserData = true
                    }
                }, OnLoginSucceeded, OnPlayFabError);
            }
            else
            {
                _loginComponent.UserFeedbackMessage.gameObject.SetActive(true);
                _loginComponent.UserFeedbackMessage.text = "Please enter correct email and password";
            }
        }

        private void OnUserInputChange(string arg0)
        {
            _loginComponent.UserFeedbackMessage.gameObject.SetActive(false);
        }

        /// <summary>
        /// Maps each state to a status text. AppLoginState swaps the login panel for the loading
        /// panel. AppReadyState on the app machine applies RBRConnectState on the RBRApp machine.
        /// RBROnlineState unsubscribes from both machines before joining the lobby, so later state
        /// changes no longer update this screen.
        /// </summary>
        private void OnStateChanged(StateMachine stateMachine)
        {
            if (stateMachine.State is AppLoginState)
            {
                _loadingComponent.gameObject.SetActive(true);
                _loginComponent.gameObject.SetActive(false);
                _loadingComponent.TextStatus.text = "Login...";
            }
            else if (stateMachine.State is AppPlayFabErrorState)
            {
                _loadingComponent.TextStatus.text = "Reconnecting...";
            }
            else if (stateMachine.State is AppDownloadResourcesState)
            {
                _loadingComponent.TextStatus.text = "Downloading resources...";
            }
            else if (stateMachine.State is AppReadyState)
            {
                _loadingComponent.TextStatus.text = "Connecting to photon...";
                MonoSingleton<RBRApp>.Instance.StateMachine.ApplyState<RBRConnectState>();
            }
            else if (stateMachine.State is RBROnlineState)
            {
                MonoSingleton<AppController>.Instance.StateMachine.Changed -= OnStateChanged;
                MonoSingleton<RBRApp>.Instance.StateMachine.Changed -= OnStateChanged;
                _loadingComponent.TextStatus.text = "Connecting to lobby...";
                MonoSingleton<RBRApp>.Instance.StateMachine.Execute<JoinToLobbyCommand>().
                    AsyncToken.AddResponder(new Responder<StateCommand>(OnJoinLobbyResult, OnJoinLobbyFault));
            }
        }

        private void OnJoinLobbyResult(StateCommand command)
        {
            _loadingComponent.TextStatus.text = "Almost done...";
            // The lobby join succeeded, so the main menu scene loads.
            LoadScene<MainMenuSceneController>();
        }

        private void OnJoinLobbyFault(StateCommand command)
        {
            // The handlers are already unsubscribed, so the screen stays on this message with no
            // further state updates.
            _loadingComponent.TextStatus.text = "Unable to join to Lobby";
        }

        private void OnLoginSucceeded(LoginResult result)
        {
            AppModel model = MonoSingleton<AppController>.Instance.Model;
            model.IsNewUser = result.NewlyCreated;
            // For a new account the profile is built from the PlayFab id; otherwise it comes from
            // the returned player profile.
            model.Profile = model.IsNewUser ?  new PersonProfile(result.PlayFabId) : new PersonProfile(result.InfoResultPayload.PlayerProfile);
            // The field contents are saved whatever the login route, so after a guest or Facebook
            // login they may be empty.
            model.Nickname = _loginComponent.NicknameInput.text;
            model.Password = _loginComponent.PasswordInput.text;
            model.IsLoginSaved = true;
            model.SetChanged();

            // Only new accounts push Profile.Name to the game server before AppLoginState is
            // applied.
            if (model.IsNewUser)
            {
                MonoSingleton<RBRWebServerGateway>.Instance.UpdatePlayerName(model.Profile.Name, OnNameUpdated);
            }
            else
            {
                MonoSingleton<AppController>.Instance.StateMachine.ApplyState<AppLoginState>();
            }
        }

        private void OnNameUpdated()
        {
            MonoSingleton<AppController>.Instance.StateMachine.ApplyState<AppLoginState>();
        }

        /// <summary>
        /// Shows the server's raw error text.
        /// </summary>
        private void OnPlayFabError(PlayFabError error)
        {
            MonoLog.Log(MonoLogChannel.Error, "Logging in player mesage: " + error.ErrorMessage);
            _loginComponent.UserFeedbackMessage.gameObject.SetActive(true);

            _loginComponent.UserFeedbackMessage.text = error.ErrorMessage;
        }
    }
}
