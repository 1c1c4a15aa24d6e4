/*
 * Knocks a rocket away. The collider turns off, and the rocket slides by the direction in args[0]
 * over 0.4 seconds with an ease-out. Then the collider is restored and the object hidden.
 */
using UnityEngine;

namespace RBR.UI.Game.Obstacles.Rocket.States
{
    public sealed class RocketDestroyState : RocketState
    {
        protected override void OnStart(object[] args)
        {
            base.OnStart(args);

            View.Collider.enabled = false;
            var direction = (Vector2) args[0];
            // Example: a direction of (2, -1) from (5, 0, 0) ends at (7, -1, 0).
            iTween.MoveTo(gameObject, iTween.Hash("position", gameObject.transform.position + new Vector3(direction.x, direction.y, 0), "time", 0.4f,
                "easetype", iTween.EaseType.easeOutCubic, "oncompletetarget", gameObject, "oncomplete", "AnimationEnd"));
        }

        private void AnimationEnd()
        {
            View.Collider.enabled = true;
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Restores the collider if the object is disabled before the tween ends, so a reused
        /// rocket can collide again.
        /// </summary>
        private void OnDisable()
        {
            View.Collider.enabled = true;
        }
    }
}
