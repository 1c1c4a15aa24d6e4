using SyroLio.Core;
using UnityEngine;

namespace RBR.UI.Game.Commands
{
    /// <summary>
    /// Turns the scene light (args[0]) from day to night and back, over and over, until released.
    /// </summary>
    public sealed class DayNightCycleCommand : StateCommand
    {
        private const float DayLength = 60f;
        private const float NightIntensity = 0.4f;
        private static readonly Color NightColor = new Color(0.4f, 0.45f, 0.8f);

        private Light _light;
        private float _startTime;

        protected override void OnStart(object[] args)
        {
            base.OnStart(args);

            _light = (Light)args[0];
            _startTime = Time.time;
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            // 1 at noon (the start), 0 at midnight, half a day later.
            var daylight = (Mathf.Cos((Time.time - _startTime) / DayLength * 2f * Mathf.PI) + 1f) / 2f;
            _light.intensity = Mathf.Lerp(NightIntensity, 1f, daylight);
            _light.color = Color.Lerp(NightColor, Color.white, daylight);
        }
    }
}
