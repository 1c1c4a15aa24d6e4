// Stand-in for Unity's audio: sources keep their settings and play state over frame time; no sound is made.
// Settings Unity serializes carry [SerializeField] (on the backing field), so Instantiate copies them.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        /// <summary>Seconds; clips are blank placeholders, so each lasts one second unless set.</summary>
        public float length { get; set; } = 1f;
    }

    public class AudioSource : Behaviour
    {
        private float _delay = -1f;

        public AudioClip clip { get; set; }

        [field: SerializeField] public float volume { get; set; } = 1f;

        [field: SerializeField] public bool loop { get; set; }

        [field: SerializeField] public bool playOnAwake { get; set; } = true;

        /// <summary>Seconds played of the current clip.</summary>
        public float time { get; set; }

        /// <summary>True from the end of the delay until the clip's length has passed (or while looping).
        /// Counted in unscaled time: a paused game (timeScale 0) does not pause sound.</summary>
        public bool isPlaying => _delay == 0f && clip != null;

        public void Play() => PlayDelayed(0f);

        public void PlayDelayed(float delay)
        {
            _delay = delay;
            time = 0f;
        }

        public void Stop()
        {
            _delay = -1f;
            time = 0f;
        }

        private void Awake()
        {
            if (playOnAwake && clip != null)
            {
                Play();
            }
        }

        private void Update()
        {
            if (_delay < 0f)
            {
                return;
            }
            if (_delay > 0f)
            {
                _delay = System.Math.Max(0f, _delay - Time.unscaledDeltaTime);
                return;
            }
            time += Time.unscaledDeltaTime;
            if (clip == null || (!loop && time >= clip.length))
            {
                Stop();
            }
            else if (time >= clip.length)
            {
                time %= clip.length;
            }
        }
    }
}
