/*
 * Data for one power-up: its type, level, duration and finish time.
 */
using System;
using UnityEngine;

namespace RBR.UI.Game.PowerUps
{
    public sealed class PowerUpModel
    {
        public PowerUpType Type;
        public Level Level;
        public float Duration;
        public float FinishAt;
    }
}
