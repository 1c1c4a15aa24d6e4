/*
 * Loops a sprite's alpha between 0 and 1: Blink starts a 0→1 tween of the given length whose
 * completion starts a 1→0 tween, which in turn restarts the first. StopBlinking zeroes alpha and
 * stops both tweens by name.
 */
using UnityEngine;

namespace RBR.UI.Game.Components
{
	public sealed class BlinkSpriteAlphaBehaviour : MonoBehaviour
	{
		private float _time;

		public BlinkSpriteAlphaBehaviour() {
		}

		public void Blink(float time) {
			_time = time;
			UpdateAlphaUp();
		}

		public void StopBlinking() {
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
			// Color is a struct, so it is copied, changed and assigned back.
			var color = GetComponent<SpriteRenderer>().color;
			color.a = newValue;
			GetComponent<SpriteRenderer>().color = color;
		}
	}
}
