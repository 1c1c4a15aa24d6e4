/*
 * Holds the registration popup's buttons, input fields and feedback text for
 * RegisterPopUpController, which wires listeners and reads the entered values.
 */
using UnityEngine;
using UnityEngine.UI;

namespace RBR.UI.Splash.Register
{
    public class RegisterPopUpView : MonoBehaviour
    {
        public Button RegisterButton;
        public Button CloseButton;
        public InputField NicknameInput;
        public InputField EmailInput;
        public InputField PasswordInput;
        public InputField ConfirmPasswordInput;
        public Text UserFeedBackMessage;
    }
}
