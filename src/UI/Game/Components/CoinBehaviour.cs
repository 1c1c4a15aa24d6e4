/*
 * Animates a coin being collected. FlyTo disables its collider and moves it to a point over 0.5 s
 * while shrinking it to nothing over 0.3 s, then raises FlyEnded with the coin. Entering an object
 * tagged CoinMagnet pulls the coin toward that object and shrinks it. Disabling stops its tweens
 * and restores collider and scale, which readies it for reuse.
 */
using System;
using UnityEngine;

namespace RBR.UI.Game.Components
{
    public sealed class CoinBehaviour : MonoBehaviour
    {
		public event Action<MonoBehaviour> FlyEnded;

		public const string TAG = "Coin";
    
	    public CoinBehaviour() {
		}

	    public void FlyTo(Vector3 position) {
            gameObject.GetComponent<CircleCollider2D>().enabled = false;
            gameObject.transform.localScale = Vector3.one;

		    iTween.MoveTo(gameObject, iTween.Hash("position", position, "time", 0.5f, "oncomplete", "EndAnimation"));
		    iTween.ScaleTo(gameObject, iTween.Hash("scale", Vector3.zero, "time", 0.3f, "easetype", iTween.EaseType.easeInExpo));
	    }

	    private void EndAnimation() {
		    FlyEnded.SafeInvoke(this);
	    }

        private void OnTriggerEnter2D(Collider2D collision) {
            if (collision.gameObject.CompareTag("CoinMagnet")) {
                // Moves toward a point 1 unit right of and 4 above the magnet over 0.2 s.
                iTween.MoveTo(gameObject, 
                    collision.gameObject.transform.position + new Vector3(1f,4, 0f), 0.2f);
                iTween.ScaleTo(gameObject, 
                    iTween.Hash("scale", Vector3.zero, 
                    "time", 0.2f, "easetype", iTween.EaseType.easeInExpo));
            }
        }

        private void OnDisable() {
            iTween.Stop(gameObject);
            gameObject.GetComponent<CircleCollider2D>().enabled = true;
            gameObject.transform.localScale = Vector3.one;
        }
    }
}
