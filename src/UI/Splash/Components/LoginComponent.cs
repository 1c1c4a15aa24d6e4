/*
 * Holds the login screen's buttons, nickname and password inputs and feedback text.
 * SplashSceneController wires listeners to them and reads their values.
 */
using UnityEngine;
using UnityEngine.UI;

namespace RBR.UI.Splash.Components
{
    public sealed class LoginComponent : MonoBehaviour
    {
        public Button LoginWithEmail;
        public Button LoginWithFacebook;
        public Button Register;
        public Button PlayAsGuest;
        public InputField NicknameInput;
        public InputField PasswordInput;
        public Text UserFeedbackMessage;

    }
}
