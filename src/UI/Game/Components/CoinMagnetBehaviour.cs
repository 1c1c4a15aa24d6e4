/*
 * Keeps the magnet object on a target transform, with no rotation, in each update. FollowUnit sets
 * the target and schedules a callback after the given time, and that callback deactivates the
 * object. TAG matches the tag that coins check for.
 */
using UnityEngine;
using SyroLio.Core;
using RBR.UI.Game.Unit;

namespace RBR.UI.Game.Components
{
    public class CoinMagnetBehaviour : MonoScheduledBehaviour
    {
        public const string TAG = "CoinMagnet";

        public UnitController UnitController;

        private Transform _targetToFollow;
        
        public void FollowUnit(Transform target, float time) {
            _targetToFollow = target;
            ScheduleUpdate(time, true);
        }

        protected override void OnUpdate() {
            base.OnUpdate();

            gameObject.transform.SetPositionAndRotation(_targetToFollow.position, Quaternion.identity);
        }

        protected override void OnScheduledUpdate() {
            base.OnScheduledUpdate();

            gameObject.SetActive(false);
        }
    }
}
