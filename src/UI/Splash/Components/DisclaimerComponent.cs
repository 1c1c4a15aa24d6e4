/*
 * Shows its GameObject and schedules an update after _disclaimerDuration seconds. When that
 * scheduled update runs, the object deactivates itself.
 */
using SyroLio.Core;
using UnityEngine;

namespace RBR.UI.Splash.Components
{
    public sealed class DisclaimerComponent : MonoScheduledBehaviour
    {
        private float _disclaimerDuration = 3;//sec

        public void ShowDisclaimer()
        {
            gameObject.SetActive(true);

            ScheduleUpdate(_disclaimerDuration, false);
        }

        protected override void OnScheduledUpdate()
        {
            base.OnScheduledUpdate();

            gameObject.SetActive(false);
        }
    }
}
