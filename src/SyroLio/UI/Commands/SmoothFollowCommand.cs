using SyroLio.Core;
using UnityEngine;

namespace SyroLio.UI.Commands
{
    /// <summary>
    /// args[0] the follower, args[1] the target Transform. Every frame the follower keeps its starting
    /// offset from the target: at once along x, smoothly along y; z stays.
    /// </summary>
    public sealed class SmoothFollowCommand : StateCommand
    {
        private const float Smoothness = 5f;

        private Transform _follower;
        private Transform _target;
        private Vector2 _offset;

        protected override void OnStart(params object[] args)
        {
            base.OnStart(args);
            _follower = (Transform)args[0];
            _target = (Transform)args[1];
            _offset = _follower.position - _target.position;
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            var position = _follower.position;
            var target = (Vector2)_target.position + _offset;
            position.x = target.x;
            position.y = Mathf.Lerp(position.y, target.y, Smoothness * Time.deltaTime);
            _follower.position = position;
        }
    }
}
