/*
 * Flies the plane, with engine flame and sound on, to the position in args[0] over one scaled
 * second, then calls Controller.FlyNext.
 */
using SyroLio.Core;
using UnityEngine;

namespace RBR.UI.Game.Obstacles.Plane.States
{
    public sealed class PlaneAppearState : PlaneState
    {
        protected override void OnStart(object[] args)
        {
            base.OnStart(args);

            SoundManager.Instance.PlayEffect(SoundEffect.Plane);
            View.EngineFlame.gameObject.SetActive(true); 
            TargetPosition = (Vector3)args[0];
            Fly(1f);
            EndFlyAction = Controller.FlyNext;
        }
    }
}
