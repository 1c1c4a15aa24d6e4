/*
 * Loops a UI Text's alpha between 0 and 1 while the object is enabled, chaining a 0→1 and a 1→0
 * tween of the serialized length. Disabling zeroes alpha and stops both tweens by name, so the
 * text starts hidden on the next enable.
 */
using UnityEngine;

namespace RBR.UI.Game.Components
{
	public sealed class BlinkTextAlphaBehaviour : MonoBehaviour
	{
		[SerializeField]
		private float _time;

		public BlinkTextAlphaBehaviour() {
		}

		private void OnEnable() {
			UpdateAlphaUp();
		}

		private void OnDisable() {
			OnTweenAlpha(0f);
			iTween.StopByName(gameObject, "up");
			iTween.StopByName(gameObject, "down");
		}

		private void UpdateAlphaUp() {
			iTween.ValueTo(gameObject, iTween.Hash("name", "up", "from", 0, "to", 1, "time", _time,
				"onupdatetarget", gameObject, "onupdate", "OnTweenAlpha", "oncomplete", "UpdateAlphaDown"));
		}

		private void UpdateAlphaDown() {
			iTween.ValueTo(gameObject, iTween.Hash("name", "down", "from", 1, "to", 0, "time", _time,
				"onupdatetarget", gameObject, "onupdate", "OnTweenAlpha", "oncomplete", "UpdateAlphaUp"));
		}

		private void OnTweenAlpha(float newValue) {
			var color = GetComponent<UnityEngine.UI.Text>().color;
			color.a = newValue;
			GetComponent<UnityEngine.UI.Text>().color = color;
		}
	}
}
