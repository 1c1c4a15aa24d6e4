/*
 * Base for objects that break apart: AnimateDestruction calls the subclass hook, then tweens every
 * given part over 0.4 s to the object's position plus the direction. When push is set, a random
 * push of 5–15 in x and −5–5 in y is added.
 */
using System;
using UnityEngine;

namespace RBR.UI.Game.Components
{
    public abstract class DestructibleObjectBehaviour : MonoBehaviour
    {
        protected DestructibleObjectBehaviour() {
        }

        protected abstract void OnAnimateDestruction();

        protected abstract void OnAnimationEnd();

        public void AnimateDestruction(UnityEngine.GameObject[] partsArray, Vector2 direction, bool push) {
            OnAnimateDestruction();

            Vector2 pushAdditional = push ?
                new Vector2(UnityEngine.Random.Range(5f, 15f), UnityEngine.Random.Range(-5f, 5f)) : Vector2.zero;

            foreach (var part in partsArray) {
                // Each part's completion calls AnimationEnd on this object, so OnAnimationEnd runs
                // once per part, and once more if the object is disabled.
                iTween.MoveTo(part, iTween.Hash("position", gameObject.transform.position + 
                    new Vector3(direction.x + pushAdditional.x, direction.y + pushAdditional.y, 0f),
                    "time", 0.4f, "easetype", iTween.EaseType.easeOutCubic, 
                    "oncompletetarget", gameObject, "oncomplete", "AnimationEnd"));
            }
        }

        private void AnimationEnd() {
            OnAnimationEnd();
        }

        private void OnDisable() {
            AnimationEnd();
        }
    }
}
