/*
 * Serializable network payload carrying a power-up type and its duration; the empty constructor
 * allows creating it before its fields are filled.
 */
using System;
using RBR.Net.Messages;
using UnityEngine;

namespace RBR.Net.Messages
{
    [Serializable]
    public class PowerUpMessage
    {
        public PowerUpType Type;
        public float Duration;

        public PowerUpMessage(PowerUpType type, float duration)
        {
            Type = type;
            Duration = duration;
        }

        public PowerUpMessage()
        {
        }

    }
}
