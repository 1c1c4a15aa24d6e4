/*
 * Moves a plane to its next spot. The turn lights passed in args[1] blink for a scaled delay. Then
 * they stop, and the plane flies to args[0] over two scaled seconds before Controller.Fire is
 * called.
 */
using RBR.UI.Game.Components;
using UnityEngine;

namespace RBR.UI.Game.Obstacles.Plane.States
{
    public sealed class PlaneFlyNextState : PlaneState
    {
        private float _blinkingTime = 0.5f;
        private float _delay = 0.5f;

        private GameObject[] _turnLights;

        protected override void OnStart(object[] args)
        {
            base.OnStart(args);

            // With a multiplier of 1.5, both values become 0.75 seconds.
            _blinkingTime *= Controller.FlySpeedMultiplier;
            _delay *= Controller.FlySpeedMultiplier;

            TargetPosition = (Vector3) args[0];
            _turnLights = (GameObject[]) args[1];

            for (int i = 0; i < _turnLights.Length; i++)
            {
                _turnLights[i].GetComponent<BlinkSpriteAlphaBehaviour>().Blink(_blinkingTime);
            }

            // The flight starts only when this update fires, so StartPosition, caught in OnStart,
            // is still where the plane stands.
            this.ScheduleUpdate(_delay, false);
        }

        protected override void OnScheduledUpdate()
        {
            base.OnScheduledUpdate();

            for (int i = 0; i < _turnLights.Length; i++)
            {
                _turnLights[i].GetComponent<BlinkSpriteAlphaBehaviour>().StopBlinking();
            }
            Fly(2f);
            EndFlyAction = Controller.Fire;
        }

    }
}
