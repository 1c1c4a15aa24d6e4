/*
 * Handles the registration popup. It checks the entered fields locally, then starts a chain of
 * asynchronous PlayFab calls. A non-guest or newly created user is registered outright; a
 * returning guest first logs in by device ID and then has a username and password added to that
 * account. Both routes end in LoginWithPlayFab, whose result is written into the shared AppModel.
 * After an optional name update on the game server, the popup closes and the app state machine
 * moves to AppLoginState. Any PlayFab failure becomes a readable message in the popup.
 */
using System.Text.RegularExpressions;
using SyroLio.Core;
using SyroLio.UI;
using PlayFab;
using PlayFab.ClientModels;
using RBR.Domain;
using RBR.Net;
using RBR.States;
using UnityEngine;
using UnityEngine.Events;

namespace RBR.UI.Splash.Register
{
    public sealed class RegisterPopUpController : UIPopUpController
    {
        [SerializeField]
        private RegisterPopUpView _view;

        /// <summary>
        /// Listeners are attached before the fields are cleared, so clearing can call
        /// OnUserInputChange and hide old feedback. A reopened popup therefore starts empty.
        /// </summary>
        protected override void OnStart(params object[] args)
        {
            base.OnStart(args);

            _view.RegisterButton.onClick.AddListener(OnRegisterClicked);
            _view.CloseButton.onClick.AddListener(Close);
            _view.NicknameInput.onValueChanged.AddListener(OnUserInputChange);
            _view.PasswordInput.onValueChanged.AddListener(OnUserInputChange);
            _view.ConfirmPasswordInput.onValueChanged.AddListener(OnUserInputChange);
            _view.NicknameInput.text = string.Empty;
            _view.PasswordInput.text = string.Empty;
            _view.ConfirmPasswordInput.text = string.Empty;
            _view.RegisterButton.interactable = true;
        }

        /// <summary>
        /// Removes exactly the handlers added in OnStart, so opening the popup again does not stack
        /// duplicate listeners.
        /// </summary>
        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();

            _view.RegisterButton.onClick.RemoveListener(OnRegisterClicked);
            _view.CloseButton.onClick.RemoveListener(Close);
            _view.NicknameInput.onValueChanged.RemoveListener(OnUserInputChange);
            _view.PasswordInput.onValueChanged.RemoveListener(OnUserInputChange);
            _view.ConfirmPasswordInput.onValueChanged.RemoveListener(OnUserInputChange);
        }

        /// <summary>
        /// Any edit hides the feedback and re-enables Register, which every click disables.
        /// </summary>
        private void OnUserInputChange(string arg0)
        {
            _view.UserFeedBackMessage.gameObject.SetActive(false);
            _view.RegisterButton.interactable = true;
        }

        private void ShowErrorMessage(string message)
        {
            _view.UserFeedBackMessage.gameObject.SetActive(true);
            _view.UserFeedBackMessage.text = message;
        }
        
        private void OnRegisterClicked()
        {
            // Disabled first so repeated clicks cannot start overlapping requests. It is
            // re-enabled only by editing a field or by OnStart, so it also stays off after a
            // server error.
            _view.RegisterButton.interactable = false;

            // Checks run in order and only the first failure is shown. For example, password "abc"
            // with an empty confirmation reports a mismatch, not a missing field.
            if (_view.PasswordInput.text != _view.ConfirmPasswordInput.text)
            {
                ShowErrorMessage("Passwords do not match. Please check and try again");
            }
            else if (_view.NicknameInput.text == string.Empty || _view.PasswordInput.text == string.Empty
                || _view.ConfirmPasswordInput.text == string.Empty)
            {
                ShowErrorMessage("You need to fill in all required fields");
            }
            else if (_view.NicknameInput.text.Length < 3 || _view.NicknameInput.text.Length > 25)
            {
                ShowErrorMessage("Your nickname should be 3-25 characters length");
            }
            else if (_view.PasswordInput.text.Length < 6 || _view.PasswordInput.text.Length > 100)
            {
                ShowErrorMessage("Your password should be 6-100 characters length");
            }
            else
            {
                AppModel model = MonoSingleton<AppController>.Instance.Model;

                // This branch runs for a non-guest or a newly created user. Otherwise, a returning
                // guest keeps their device-bound account and gains credentials on it.
                if (!model.IsPlayerGuest || model.IsNewUser)
                {
                    // The nickname serves as both display name and login username. An email is
                    // required as well.
                    var request = new RegisterPlayFabUserRequest
                    {
                        DisplayName = _view.NicknameInput.text,
                        Username = _view.NicknameInput.text,
                        RequireBothUsernameAndEmail = true,
                        Email = _view.EmailInput.text,
                        Password = _view.PasswordInput.text,
                        TitleId = PlayFabSettings.TitleId
                    };
                    PlayFabClientAPI.RegisterPlayFabUser(request, OnRegisterResult, OnPlayFabError);
                }
                else
                {
                    // No CreateAccount is set, so this logs into the guest's existing device-ID
                    // account. That gives AddUsernamePassword an authenticated session.
                    PlayFabClientAPI.LoginWithCustomID(new LoginWithCustomIDRequest
                    {
                        TitleId = PlayFabSettings.TitleId,
                        CustomId = SystemInfo.deviceUniqueIdentifier,
                        InfoRequestParameters = new GetPlayerCombinedInfoRequestParams
                        {
                            GetPlayerProfile = true,
                            GetUserVirtualCurrency = true,
                            GetUserInventory = true,
                            GetUserData = true
                        }
                    }, OnLoginResultForAddPassword, OnPlayFabError);
                }
            }
        }

        /// <summary>
        /// Attaches the typed credentials to the session just opened. OnAddPasswordResult then logs
        /// in with them, so both branches converge on OnLoginResult.
        /// </summary>
        private void OnLoginResultForAddPassword(LoginResult result)
        {
            var request = new AddUsernamePasswordRequest
            {
                Username = _view.NicknameInput.text,
                Email = _view.EmailInput.text,
                Password = _view.PasswordInput.text
            };

            PlayFabClientAPI.AddUsernamePassword(request, OnAddPasswordResult, OnPlayFabError);
        }

        private void OnAddPasswordResult(AddUsernamePasswordResult result)
        {
            PlayFabClientAPI.LoginWithPlayFab(new LoginWithPlayFabRequest
            {
                TitleId = PlayFabSettings.TitleId,
                Username = _view.NicknameInput.text,
                Password = _view.PasswordInput.text,
                InfoRequestParameters = new GetPlayerCombinedInfoRequestParams
                {
                    GetPlayerProfile = true,
                    GetUserVirtualCurrency = true,
                    GetUserInventory = true,
                    GetUserData = true
                }
            }, OnLoginResult, OnPlayFabError);
        }

        /// <summary>
        /// Logs in with the new credentials and asks for profile, currency, inventory and user
        /// data, so OnLoginResult can read InfoResultPayload.PlayerProfile.
        /// </summary>
        private void OnRegisterResult(RegisterPlayFabUserResult result)
        {
            PlayFabClientAPI.LoginWithPlayFab(new LoginWithPlayFabRequest
            {
                TitleId = PlayFabSettings.TitleId,
                Username = _view.NicknameInput.text,
                Password = _view.PasswordInput.text,
                InfoRequestParameters = new GetPlayerCombinedInfoRequestParams
                {
                    GetPlayerProfile = true,
                    GetUserVirtualCurrency = true,
                    GetUserInventory = true,
                    GetUserData = true
                }
            }, OnLoginResult, OnPlayFabError);
        }

        /// <summary>
        /// IsLoginSaved, Nickname and Password are read by SplashSceneController.OnStart to prefill
        /// the login fields next time. SetChanged is called after all fields are set.
        /// </summary>
        private void OnLoginResult(LoginResult result)
        {
            AppModel model = MonoSingleton<AppController>.Instance.Model;
            model.IsPlayerGuest = false;
            model.IsNewUser = result.NewlyCreated;
            model.Profile = new PersonProfile(result.InfoResultPayload.PlayerProfile);
            model.Nickname = _view.NicknameInput.text;
            model.Password = _view.PasswordInput.text;
            model.IsLoginSaved = true;
            model.SetChanged();

            // The name is pushed when the account is new or the server display name differs from
            // what was typed. For example, typed "Runner" with profile "runner" triggers an
            // update; OnNameUpdated then closes the popup and changes state.
            if (model.IsNewUser || _view.NicknameInput.text != result.InfoResultPayload.PlayerProfile.DisplayName)
            {
                MonoSingleton<RBRWebServerGateway>.Instance.UpdatePlayerName(_view.NicknameInput.text, OnNameUpdated);
            }
            else
            {
                Close();

                MonoSingleton<AppController>.Instance.StateMachine.ApplyState<AppLoginState>();
            }
        }

        private void OnNameUpdated()
        {
            Close();

            MonoSingleton<AppController>.Instance.StateMachine.ApplyState<AppLoginState>();
        }

        /// <summary>
        /// Known error codes get fixed messages; anything else shows the server's text. Register
        /// stays disabled until a field is edited.
        /// </summary>
        private void OnPlayFabError(PlayFabError error)
        {
            MonoLog.Log(MonoLogChannel.Error, "Logging in player mesage: " + error.ErrorMessage);

            if (error.Error == PlayFabErrorCode.AccountNotFound)
            {
                ShowErrorMessage("Account with this e-mail was not found.");
            }
            else if (error.Error == PlayFabErrorCode.InvalidEmailOrPassword)
            {
                ShowErrorMessage("Incorrect e-mail and/or password. Please check and try again.");
            }
            else if (error.Error == PlayFabErrorCode.EmailAddressNotAvailable)
            {
                ShowErrorMessage("E-mail address is taken. Please use another one.");
            }
            else if (error.Error == PlayFabErrorCode.InvalidEmailAddress)
            {
                ShowErrorMessage("Incorrect e-mail address. Please check and try again");
            }
            else if (error.Error == PlayFabErrorCode.InvalidPassword)
            {
                ShowErrorMessage("Password is incorrect. Please check and try again");
            }
            else if (error.Error == PlayFabErrorCode.ProfaneDisplayName)
            {
                ShowErrorMessage("Please choose a nickname with at least 3 character length");
            }
            else if (error.Error == PlayFabErrorCode.NameNotAvailable)
            {
                ShowErrorMessage("Nickname is taken. Please choose another one");
            }
            else
            {
                ShowErrorMessage(error.ErrorMessage);
            }
        }

        public static bool IsEmailValid(string text)
        {
            string patternStrict = @"^[a-zA-Z0-9_.-]+@[a-zA-Z](?:[a-zA-Z]{0,61}[a-zA-Z])?(?:\.[a-zA-Z0-9](?:[a-zA-Z0-9-]{0,61}[a-zA-Z0-9])?)*$";
            Regex reStrict = new Regex(patternStrict);
            return reStrict.IsMatch(text);
        }
    }
}
