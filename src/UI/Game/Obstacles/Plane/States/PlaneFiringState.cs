/*
 * Charges and fires a plane's laser. The charge parts scale up one after another and then vanish.
 * The laser shows for 0.2 seconds, and the plane moves on through Controller.FlyNext.
 */
using System.Collections;
using System.Collections.Generic;
using SyroLio.Core;
using UnityEngine;

namespace RBR.UI.Game.Obstacles.Plane.States
{
    public sealed class PlaneFiringState : PlaneState
    {
        private float _stepTime = 0.5f;

        protected override void OnStart(object[] args)
        {
            base.OnStart(args);

            // The multiplier scales durations, so a multiplier of 2 doubles each step to one
            // second.
            _stepTime *= Controller.FlySpeedMultiplier;

            for (int i = 0; i < View.LaserPrepareParts.Length; i++)
            {
                iTweenExtensions.ScaleTo(View.LaserPrepareParts[i], Vector3.one, _stepTime, i * _stepTime);
            }
            // The fourth argument above offsets part i by i steps. With three parts and a 0.5 step
            // the offsets are 0, 0.5 and 1, so this update comes at 1.5.
            this.ScheduleUpdate(_stepTime * View.LaserPrepareParts.Length, true);
        }

        protected override void OnScheduledUpdate()
        {
            for (int i = 0; i < View.LaserPrepareParts.Length; i++)
            {
                iTweenExtensions.ScaleTo(View.LaserPrepareParts[i], Vector3.zero, 0f, 0f);
            }
            View.Laser.gameObject.SetActive(true);
            SoundManager.Instance.PlayEffect(SoundEffect.Laser);
            // WaitForSeconds runs on scaled time, so while timeScale is 0 the laser stays on.
            this.StartCoroutine(FlyNext(0.2f));
        }

        private IEnumerator FlyNext(float delay)
        {
            yield return new WaitForSeconds(delay);
            View.Laser.gameObject.SetActive(false);
            Controller.FlyNext();
        }
    }
}
