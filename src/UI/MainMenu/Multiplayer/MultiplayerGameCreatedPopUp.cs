/*
 * A banner announcing a newly created multiplayer game. On start it reads the game name and the
 * menu controller from its arguments and slides in from _startPos to _endPos. It waits
 * _timeOnScreen, then slides back and closes itself. Accept opens the multiplayer pop-up for that
 * game before sliding away, and Hide just slides away. iTween invokes OnTweenPosition,
 * OnCompleteFly and Close by their string names, so renaming those methods breaks the animation.
 */
using SyroLio.UI;
using UnityEngine;
using UnityEngine.UI;

namespace RBR.UI.MainMenu.Multiplayer
{
	public sealed class MultiplayerGameCreatedPopUp : UIPopUpController
	{
		[SerializeField]
		private Button _accept;

		[SerializeField]
		private Button _hide;

		[SerializeField]
		private RectTransform _rectTransform;

		[SerializeField]
		private Vector3 _startPos;

		[SerializeField]
		private Vector3 _endPos;

		private string _gameName;
		private MainMenuSceneController _menuController;
		private float _timeOnScreen = 5f;
		private float _timeToFly = 0.5f;

		protected override void OnStart(object[] args)
		{
			base.OnStart(args);
			// A wrong argument type or order makes these casts throw InvalidCastException.
			_gameName = (string) args[0];
			_menuController = (MainMenuSceneController) args[1];
			_accept.onClick.AddListener(OnAcceptClicked);
			_hide.onClick.AddListener(OnHideClicked);
			StartFly();
		}

		protected override void OnClose()
		{
			base.OnClose();
			_accept.onClick.RemoveListener(OnAcceptClicked);
			_hide.onClick.RemoveListener(OnHideClicked);
		}

		private void OnAcceptClicked()
		{
			_menuController.OpenPopUp<MultiplayerPopUpController>(_gameName);
			FlyAway();
		}

		private void OnHideClicked()
		{
			FlyAway();
		}

		private void StartFly()
		{
			// The slide-in takes _timeToFly, 0.5; each step moves the anchored position through
			// OnTweenPosition.
			iTween.ValueTo(gameObject, iTween.Hash("from", _startPos, "to", _endPos, "time", _timeToFly, "onupdate", "OnTweenPosition", "oncomplete", "OnCompleteFly"));
		}

		private void OnTweenPosition(Vector3 position)
		{
			_rectTransform.anchoredPosition = position;
		}

		private void OnCompleteFly()
		{
			// The return slide starts after a 5 delay and runs for 0.5, then Close runs. An
			// untouched banner therefore closes about 5.5 after it finishes arriving.
			iTween.ValueTo(gameObject,
				iTween.Hash("from", _endPos, "to", _startPos, "time", _timeToFly, "delay", _timeOnScreen, "onupdate", "OnTweenPosition", "oncomplete", "Close"));
		}

		private void FlyAway()
		{
			// This is the same return slide as OnCompleteFly but with no delay, so it is used when
			// a button cuts the display short.
			iTween.ValueTo(gameObject,
				iTween.Hash("from", _endPos, "to", _startPos, "time", _timeToFly, "onupdate", "OnTweenPosition", "oncomplete", "Close"));
		}
	}
}
