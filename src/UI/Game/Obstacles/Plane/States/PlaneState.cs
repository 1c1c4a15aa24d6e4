/*
 * Base for plane states. It finds the PlaneController on the same GameObject and keeps a start and
 * a target anchored position. It tweens between them with iTween and, when the tween ends, runs
 * the callback a subclass stored in EndFlyAction.
 */
using System.Linq;
using SyroLio.Core;
using UnityEngine;

namespace RBR.UI.Game.Obstacles.Plane.States
{
    public class PlaneState : StateCommand
    {
        protected delegate void EndFlyDelegate();

        protected EndFlyDelegate EndFlyAction;

        protected Vector3 StartPosition;

        protected Vector3 TargetPosition;

        public PlaneController Controller
        {
            // Looked up with GetComponent on each access, so the state must sit on the plane's
            // GameObject.
            get { return GetComponent<PlaneController>(); }
        }

        public PlaneView View
        {
            get { return Controller.View; }
        }

        protected override void OnStart(object[] args)
        {
            base.OnStart(args);
            // Both ends start at the current position, so a subclass must set TargetPosition after
            // this call, or the flight goes nowhere.
            StartPosition = View.RectTransformHolder.anchoredPosition;
            TargetPosition = View.RectTransformHolder.anchoredPosition;
        }

        protected void Fly(float time)
        {
            // The handlers are named as strings and reached by name, so renaming those private
            // methods stops the movement. The time is multiplied, so a multiplier of 2 makes one
            // second last two.
            iTween.ValueTo(this.gameObject, iTween.Hash("from", StartPosition,
                "to", TargetPosition, "time", time  * Controller.FlySpeedMultiplier, "onupdate", "OnTweenPosition", "oncomplete", "OnCompleteFly"));
        }

        private void OnTweenPosition(Vector3 position)
        {
            View.RectTransformHolder.anchoredPosition = position;
        }

        private void OnCompleteFly()
        {
            if (EndFlyAction != null)
            {
                EndFlyAction();
            }
        }
    }
}
