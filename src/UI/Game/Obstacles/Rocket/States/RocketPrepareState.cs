/*
 * Warns of a coming rocket. A blinking sign stays 50 units ahead of the unit, at the rocket's
 * height, and grows from half to full size as the unit nears. Once the gap is under 70 units, the
 * sign is hidden and the rocket is launched.
 */
using RBR.UI.Game.Components;
using UnityEngine;

namespace RBR.UI.Game.Obstacles.Rocket.States
{
    public sealed class RocketPrepareState : RocketState
    {
        private float _maxDistance;
        private float _signOffset = 50;
        private float _rocketLaunchOffset = 70;
        private float _startSignScale = 0.5f;

        protected override void OnStart(object[] args)
        {
            base.OnStart(args);

            View.WarningSign.SetActive(true); 
            View.WarningSign.GetComponent<BlinkSpriteAlphaBehaviour>().Blink(0.2f);
            View.WarningSign.transform.localScale = Vector3.one * _startSignScale;
            // Distance from the sign's first spot to the rocket, used as the full range of the
            // growth.
            _maxDistance = transform.position.x - (View.Unit.transform.position.x + _signOffset);
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            View.WarningSign.transform.position = new Vector3(View.Unit.transform.position.x + _signOffset, transform.position.y, 0);
            // Example: a rocket at x 500 and a unit at x 0 give a range of 450. With the unit at x
            // 200 the sign is at 250, the multiplier is 1 - 250/450 ≈ 0.44 and the scale is about
            // 0.72.
            var scaleMultiplier = 1 - (transform.position.x - View.WarningSign.transform.position.x) / _maxDistance;
            var scale = _startSignScale + (1 - _startSignScale) * scaleMultiplier;
            View.WarningSign.transform.localScale = Vector3.one * scale;
            // This state does not move the rocket, so the gap closes only as the unit's x grows.
            if (transform.position.x - View.Unit.transform.position.x < _rocketLaunchOffset)
            {
                View.WarningSign.GetComponent<BlinkSpriteAlphaBehaviour>().StopBlinking();
                View.WarningSign.SetActive(false);
                Controller.LaunchRocket(new Vector2(View.Unit.transform.position.x + _rocketLaunchOffset,transform.position.y));
            }
        }

        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();
            // Leaves the sign at its starting size for the next warning.
            View.WarningSign.transform.localScale = Vector3.one * _startSignScale;

        }
    }
}
