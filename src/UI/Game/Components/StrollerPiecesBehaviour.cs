/*
 * Plays a one-shot break-apart effect. The object moves to a world position and its pieces fly
 * off, then each piece is put back at its saved local position and the object deactivates, ready
 * to be reused.
 */
using UnityEngine;
using SyroLio.Core;

namespace RBR.UI.Game.Components
{
	public class StrollerPiecesBehaviour : MonoScheduledBehaviour
	{
		[SerializeField] private GameObject[] pieces;	

		private Vector3[] initialPositions;
		
		private void Awake()
		{
			// The local layout is recorded once, before any effect, so AnimationEnd can restore it
			// after every run.
			initialPositions = new Vector3[pieces.Length];
			for (int i = 0; i < pieces.Length; i++)
			{
				initialPositions[i] = pieces[i].transform.localPosition;
			}
		}

		public void AnimateDestruction(Vector3 position)
		{
			gameObject.transform.position = position;
			
			foreach (var piece in pieces)
			{
				// Over one second, each piece tweens to a random point 5 to 9 units right of the
				// position and 1 to 10 units below it. Each tween has its own oncomplete, so
				// AnimationEnd runs once per piece.
				iTween.MoveTo(piece, iTween.Hash("position", position + new Vector3(UnityEngine.Random.Range(5,10), UnityEngine.Random.Range(-10,0), 0), "time", 1f, "easetype", iTween.EaseType.easeOutCubic,
				"oncompletetarget", gameObject, "oncomplete", "AnimationEnd"));
			}
			
		}

		private void AnimationEnd()
		{
			for (int i = 0; i < pieces.Length; i++)
			{
				pieces[i].gameObject.transform.localPosition = initialPositions[i];
			}
			
			gameObject.SetActive(false);
		}
		
		
	}
}
