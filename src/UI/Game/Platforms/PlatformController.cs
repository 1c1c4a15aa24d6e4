/*
 * Breaks a platform. The whole sprite and collider turn off, and the pieces fly apart at random
 * while shrinking. When the movement ends, the pieces are hidden and reset. Disabling the object
 * also brings back the sprite and collider for reuse.
 */
using System;
using SyroLio.Core;
using UnityEngine;

namespace RBR.UI.Game.Platforms
{
    public sealed class PlatformController : MonoBehaviour
    {
        public const string TAG = "Platform";
        public PlatformType Type;
        public PlatformView View;

        public void AnimateDestruction(Vector2 direction)
        {
			SoundManager.Instance.PlayEffect(SoundEffect.BreakPlatform);
            View.MainSprite.enabled = false;
            View.BoxCollider2D.enabled = false;
            foreach (var piece in View.Pieces)
            {
                piece.SetActive(true);
                // Each piece moves by a random offset of up to 3 units in x and 5 in y over one
                // second. Its completion calls AnimationEnd on this platform.
                iTween.MoveTo(piece, iTween.Hash("position", piece.transform.position + new Vector3(UnityEngine.Random.Range(-3f,3f),UnityEngine.Random.Range(-5f,5f), 0), "time", 1f,
                    "easetype", iTween.EaseType.easeOutCubic, "oncompletetarget", gameObject, "oncomplete", "AnimationEnd"));
                // The scaling ends at 0.8 seconds, before the move, so the pieces have vanished by
                // the time the move finishes.
                iTween.ScaleTo(piece, iTween.Hash("scale", Vector3.zero, "time", 0.8f, "easetype", iTween.EaseType.easeInExpo));
            }
        }

        private void AnimationEnd()
        {
            // Index i of the initial arrays matches Pieces[i], as PlatformView records them.
            for (int i = 0; i < View.Pieces.Length; i++)
            {
                View.Pieces[i].SetActive(false);
                View.Pieces[i].transform.localPosition = View.InitialPiecesPositions[i];
                View.Pieces[i].transform.localScale = View.InitialPiecesScales[i];
                iTween.Stop(View.Pieces[i]);
            }
        }

        private void OnDisable()
        {
            View.MainSprite.enabled = true;
            View.BoxCollider2D.enabled = true;
            AnimationEnd();
        }
    }
}
