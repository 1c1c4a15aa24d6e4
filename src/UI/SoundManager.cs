/*
 * Plays looping background music and short sound effects from one GameObject. Init adds a single
 * music AudioSource and a fixed pool of effect AudioSources to that object. Clips are loaded from
 * Resources by looking up the requested enum in a static path table. Volume settings and enable
 * flags live here and are applied when music or an effect starts. Init must have run before any
 * volume change or play call, because those dereference the sources it creates.
 */
using System.Collections.Generic;
using SyroLio.Core;
using UnityEngine;

namespace RBR.UI
{
    public sealed class SoundManager : MonoSingleton<SoundManager>
    {
        /// <summary>
        /// Effect sources created by Init. When all ten are busy, PlayEffect drops the request, so
        /// no more than ten effects overlap.
        /// </summary>
        private const int SFX_POOL_SIZE = 10;

        /// <summary>
        /// Resources paths for effects. An effect with no entry here makes PlayEffect throw
        /// KeyNotFoundException from the dictionary indexer.
        /// </summary>
        private static Dictionary<SoundEffect, string> _typeToUrl = new Dictionary<SoundEffect, string>
        {
            {SoundEffect.BreakPlatform, "Sounds/Effects/BreakPlatform"},
            {SoundEffect.CoinPickUp, "Sounds/Effects/CoinPickUp"},
            {SoundEffect.Crying, "Sounds/Effects/Crying"},
            {SoundEffect.Die, "Sounds/Effects/Die"},
            {SoundEffect.EquipPowerUp, "Sounds/Effects/EquipPowerUp"},
            {SoundEffect.Jump, "Sounds/Effects/Jump"},
            {SoundEffect.Laser, "Sounds/Effects/Laser"},
            {SoundEffect.Plane, "Sounds/Effects/Plane"},
            {SoundEffect.Rocket, "Sounds/Effects/Rocket"},
            {SoundEffect.Run, "Sounds/Effects/Run"},
            {SoundEffect.Stroller, "Sounds/Effects/Stroller"},
            {SoundEffect.Wings, "Sounds/Effects/Wings"}
        };

        /// <summary>
        /// Resources paths for music themes. PlayMusic indexes this table directly, so a theme
        /// without an entry throws.
        /// </summary>
        private static Dictionary<MusicTheme, string> _musicThemeToUrl = new Dictionary<MusicTheme, string>
        {
            {MusicTheme.Menu, "Sounds/Music/Menu"},
            {MusicTheme.Game, "Sounds/Music/Game"}
        };

        /// <summary>
        /// Flags and volumes are kept apart so that muting can set a source to 0 while the chosen
        /// volume is remembered for unmuting.
        /// </summary>
        private bool _backgroundMusicEnabled = true;
        private bool _soundEffectEnabled = true;
        private float _effectsVolume = 1;
        private float _musicVolume = 1;

        private static Dictionary<string, SoundEffect> _raceAndTowerTypeMap;
        private static Dictionary<string, SoundEffect> _raceAndBuildTypeMap;

        private AudioSource _musicAudioSource;
        /// <summary>
        /// The list is created in the constructor and filled in Init. Before Init it is empty, so
        /// ChangeEffectsVolume loops over nothing.
        /// </summary>
        private readonly List<AudioSource> _effectSoundPool;

        /// <summary>
        /// Set by PlayIpodMusic and StopIpodMusic and exposed through IsIpodMusicPlaying; the play
        /// methods here do not read it.
        /// </summary>
        private bool _isIpodMusicPlaying;

        public bool IsBackgroundMusicEnabled
        {
            get { return _backgroundMusicEnabled; }
            // Re-applies the remembered volume. For example, with volume 0.6, disabling sets the
            // source to 0 and enabling sets it back to 0.6.
            set
            {
                _backgroundMusicEnabled = value;
                _musicAudioSource.volume = _backgroundMusicEnabled ? _musicVolume : 0;
            }
        }

        public bool IsSoundEffectEnabled
        {
            get { return _soundEffectEnabled; }
            // Read only when an effect starts. Sources that are already playing keep their current
            // volume.
            set { _soundEffectEnabled = value; }
        }

        public float MusicVolume
        {
            get { return _musicVolume; }
        }

        public float EffectsVolume
        {
            get { return _effectsVolume; }
        }


        /// <summary>
        /// The new volume is always stored. It reaches the source only while music is enabled;
        /// otherwise the source stays at 0 until the flag is turned back on.
        /// </summary>
        public void ChangeMusicVolume(float volume)
        {
            _musicVolume = volume;
            _musicAudioSource.volume = _backgroundMusicEnabled ? volume : 0;
        }

        /// <summary>
        /// Writes the volume straight to every pool source, whether or not effects are enabled.
        /// </summary>
        public void ChangeEffectsVolume(float volume)
        {
            _effectsVolume = volume;
            for (int i = 0; i < _effectSoundPool.Count; i++)
            {
                _effectSoundPool[i].volume = volume;
            }
        }

        public SoundManager()
        {
            _effectSoundPool = new List<AudioSource>();
        }


        /// <summary>
        /// playOnAwake is off so the music source stays silent until PlayMusic assigns a clip.
        /// Effect sources are created non-looping.
        /// </summary>
        protected override void Init()
        {
            _musicAudioSource = gameObject.AddComponent<AudioSource>();
            _musicAudioSource.loop = true;
            _musicAudioSource.playOnAwake = false;
            for (int i = 0; i < SFX_POOL_SIZE; i++)
            {
                AudioSource s = gameObject.AddComponent<AudioSource>();
                s.loop = false;
                _effectSoundPool.Add(s);
            }
        }

        private void OnMediaPlayerFinishedChoose(int obj)
        {
            PlayIpodMusic();
        }

        private void OnMediaPlayerCancelled()
        {
            StopIpodMusic();
        }

        /// <summary>
        /// Does nothing when no clip was ever assigned. Otherwise it stops playback and unloads the
        /// clip asset.
        /// </summary>
        public void StopMusic()
        {
            if (_musicAudioSource.clip != null)
            {
                _musicAudioSource.Stop();
                Resources.UnloadAsset(_musicAudioSource.clip);
            }
        }

        /// <summary>
        /// Uses the stored MusicVolume.
        /// </summary>
        public void PlayMusic(MusicTheme theme)
        {
            PlayMusic(theme, MusicVolume);
        }

        /// <summary>
        /// Unloads the previous clip before loading the new one. When music is disabled the source
        /// still plays at volume 0, so enabling it later makes the music audible without a restart.
        /// </summary>
        public void PlayMusic(MusicTheme theme, float volume)
        {
            if (_musicAudioSource.clip != null)
            {
                Resources.UnloadAsset(_musicAudioSource.clip);
            }
            _musicAudioSource.clip = Resources.Load(_musicThemeToUrl[theme]) as AudioClip;
            _musicAudioSource.volume = IsBackgroundMusicEnabled ? volume : 0f;
            _musicAudioSource.Play();
        }

        public SFXToken PlayEffect(SoundEffect effect)
        {
            // The overloads chain: no delay, then the stored EffectsVolume.
            return PlayEffect(effect, 0f);
        }

        public SFXToken PlayEffect(SoundEffect effect, float delay)
        {
            return PlayEffect(effect, delay, EffectsVolume);
        }

        /// <summary>
        /// Scans the pool in order and takes the first source that is not playing. If every source
        /// is busy, it logs and returns null, so callers must handle a null token.
        /// </summary>
        public SFXToken PlayEffect(SoundEffect effect, float delay, float volume)
        {

            for (int i = 0; i < _effectSoundPool.Count; i++)
            {
                if (!_effectSoundPool[i].isPlaying)
                {
                    AudioSource s = _effectSoundPool[i];
                    s.clip = Resources.Load(_typeToUrl[effect]) as AudioClip;
                    // A muted effect still plays at volume 0 and still occupies a slot.
                    s.volume = IsSoundEffectEnabled ? volume : 0f;
                    s.loop = false;
                    // A positive delay is in seconds and goes to PlayDelayed. A zero or negative
                    // delay plays at once.
                    if (delay > 0f)
                    {
                        s.PlayDelayed(delay);
                    }
                    else
                    {
                        s.Play();
                    }


                    return new SFXToken(s);
                }
            }
            MonoLog.Log(MonoLogChannel.Sound, "Effect " + effect + " was skipped because not free slots found");
            return null;
        }

        public bool IsIpodMusicPlaying
        {
            get { return _isIpodMusicPlaying; }
        }

        /// <summary>
        /// Stops the game music but leaves the clip assigned, so StopIpodMusic can start it again.
        /// </summary>
        public void PlayIpodMusic()
        {
            _isIpodMusicPlaying = true;
            _musicAudioSource.Stop();
        }

        /// <summary>
        /// Calls Play only when the source is not already playing. After the Stop in PlayIpodMusic,
        /// this restarts the assigned clip.
        /// </summary>
        public void StopIpodMusic()
        {
            _isIpodMusicPlaying = false;
            if (!_musicAudioSource.isPlaying)
            {
                _musicAudioSource.Play();
            }
        }
    }
}
