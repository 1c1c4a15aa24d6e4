/*
 * Slides a message banner in and out: ShowMessage sets the text and tweens the anchored position
 * from the start to the end position over 0.5 s. After 3 s on screen it tweens back. On screens no
 * wider than 3:2, the banner is re-anchored to the top centre at 750 units wide.
 */
using UnityEngine;
using UnityEngine.UI;
using SyroLio.Core;

namespace RBR.UI.Game.Components
{
    public sealed class GameplayMessagePopUp : MonoScheduledBehaviour
    {
        [SerializeField]
        private RectTransform _rectTransform;

        [SerializeField]
        private Vector3 _startPos;

        [SerializeField]
        private Vector3 _endPos;
        
        [SerializeField]
        private Text _text;

        private float _timeOnScreen = 3f;
        private float _timeToFly = 0.5f;

        public GameplayMessagePopUp() {
        }

        private void OnEnable() {
            // Aspect 1.5 is 3:2; e.g. a 4:3 screen (1.33) takes this branch and 16:9 (1.78) does
            // not.
            if (Camera.main.aspect <= 1.5f) {
                _rectTransform.pivot = Vector2.up;
                _rectTransform.anchorMin = new Vector2(0.5f, 1f);
                _rectTransform.anchorMax = new Vector2(0.5f, 1f);
                _rectTransform.anchoredPosition = new Vector2(0f, _rectTransform.anchoredPosition.y);
                _rectTransform.SetSizeWithCurrentAnchors (RectTransform.Axis.Horizontal, 750f);
            }
        }

        public void ShowMessage(string message) {
            _text.text = message;
            StartFly();
        }

        private void StartFly() {
            iTween.ValueTo(gameObject, iTween.Hash("from", _startPos, "to", _endPos, "time", _timeToFly,
                "onupdate", "OnTweenPosition", "oncomplete", "OnCompleteFly"));
        }

        private void OnTweenPosition(Vector3 position) {
            // The Vector3 tween value converts to the Vector2 anchored position, dropping z.
            _rectTransform.anchoredPosition = position;
        }

        private void OnCompleteFly() {
            iTween.ValueTo(gameObject, iTween.Hash("from", _endPos, "to", _startPos, "time", _timeToFly,
                "delay", _timeOnScreen, "onupdate", "OnTweenPosition"));
        }
    }
}
