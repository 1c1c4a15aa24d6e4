using UnityEngine;

namespace SyroLio.Core
{
    /// <summary>
    /// A behaviour with one timer on scaled time: OnScheduledUpdate fires after the scheduled interval
    /// (again and again when repeating), and OnUpdate fires every frame.
    /// </summary>
    public abstract class MonoScheduledBehaviour : MonoBehaviour
    {
        private bool _scheduled;
        private bool _repeat;
        private float _interval;
        private float _elapsed;

        protected virtual void Start()
        {
        }

        protected virtual void Update()
        {
            if (_scheduled)
            {
                _elapsed += Time.deltaTime;
                if (_elapsed >= _interval)
                {
                    // Re-armed (or stopped) before the tick, so the tick may schedule anew.
                    _elapsed -= _interval;
                    _scheduled = _repeat;
                    OnScheduledUpdate();

                    // The tick may have finished a command and removed this component.
                    if (this == null)
                    {
                        return;
                    }
                }
            }

            OnUpdate();
        }

        /// <summary>Replaces the current schedule.</summary>
        protected void ScheduleUpdate(float interval, bool repeat = true)
        {
            _scheduled = true;
            _repeat = repeat;
            _interval = interval;
            _elapsed = 0f;
        }

        protected void UnscheduleUpdate()
        {
            _scheduled = false;
        }

        protected virtual void OnScheduledUpdate()
        {
        }

        protected virtual void OnUpdate()
        {
        }
    }
}
