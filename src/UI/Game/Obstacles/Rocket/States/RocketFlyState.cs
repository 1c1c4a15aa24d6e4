/*
 * Places the rocket at args[0] with a sound, then moves it left by 10 units per second.
 */
using SyroLio.Core;
using UnityEngine;

namespace RBR.UI.Game.Obstacles.Rocket.States
{
    public sealed class RocketFlyState : RocketState
    {
        private float _speed = 10;

        protected override void OnStart(object[] args)
        {
            base.OnStart(args);

            SoundManager.Instance.PlayEffect(SoundEffect.Rocket);
            transform.position = (Vector2) args[0];
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            // Scaling by deltaTime keeps the speed steady at any frame rate, and Translate moves
            // in the rocket's own space.
            transform.Translate(Vector3.left * _speed * Time.deltaTime);
        }
    }
}
