/*
 * Sends a plane out to the position in args[0] over two scaled seconds. It then turns off the
 * engine flame, reports through Controller.PlaneFlewAway and parks the holder at the configured
 * off-screen position.
 */
using SyroLio.Core;
using UnityEngine;

namespace RBR.UI.Game.Obstacles.Plane.States
{
    public sealed class PlaneFlyAwayState : PlaneState
    {
        protected override void OnStart(object[] args)
        {
            base.OnStart(args);

            SoundManager.Instance.PlayEffect(SoundEffect.Plane);
            View.EngineFlame.gameObject.SetActive(true);
            TargetPosition = (Vector3)args[0];
            Fly(2f);
            EndFlyAction = EndFlyAway;
        }

        private void EndFlyAway()
        {
            View.EngineFlame.gameObject.SetActive(false);
            Controller.PlaneFlewAway();
            View.RectTransformHolder.anchoredPosition = Controller.Data.PositionOffScreen;
        }
    }
}
