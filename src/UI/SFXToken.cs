using UnityEngine;

namespace RBR.UI
{
    /// <summary>
    /// A playing sound effect from SoundManager's pool.
    /// </summary>
    public sealed class SFXToken
    {
        private AudioSource _source;

        public SFXToken(AudioSource source)
        {
            _source = source;
        }

        /// <summary>
        /// Keeps the effect looping until Release.
        /// </summary>
        public void Hold()
        {
            if (_source != null)
            {
                _source.loop = true;
            }
        }

        /// <summary>
        /// Stops the effect, which frees its pooled source. A second call does nothing.
        /// </summary>
        public void Release()
        {
            if (_source != null)
            {
                _source.loop = false;
                _source.Stop();
                _source = null;
            }
        }
    }
}
