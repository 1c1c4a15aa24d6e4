/*
 * Prefixes messages with their channel and sends Error text to Unity's error log, every other
 * channel to the ordinary log.
 */
using UnityEngine;

namespace SyroLio.Core
{
    public enum MonoLogChannel
    {
        Debug,
        Error,
        UI,
        Sound
    }

    public static class MonoLog
    {
        public static void Log(MonoLogChannel channel, string message)
        {
            // For example, "Opened" on UI logs as "[UI] Opened".
            var text = $"[{channel}] {message}";
            if (channel == MonoLogChannel.Error)
            {
                Debug.LogError(text);
            }
            else
            {
                Debug.Log(text);
            }
        }
    }
}
