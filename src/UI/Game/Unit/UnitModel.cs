/*
 * Observable unit data. It holds the speed settings the states read, counters written by the
 * controller and the states, and the active power-up with its waiting queue.
 */
using System.Collections.Generic;

using UnityEngine;

using SyroLio.Core;

using RBR.UI.Game.PowerUps;

namespace RBR.UI.Game.Unit
{
    public sealed class UnitModel : Observable
    {
        public PowerUpModel PowerUp;

        public float RunSpeed = 40f;
        public float JumpSpeed = 100.0f;
        public float FallSpeed = 65.0f;

        public float FlyUpSpeed = 50.0f;
        public float RideSpeed = 50.0f;

        public float DefaulRunSpeed = 40.0f;

        /// <summary>
        /// UnitController.Update rewrites this every frame within 1..1.5. The run state multiplies
        /// RunSpeed by it.
        /// </summary>
        public float SpeedMultiplier = 1.0f;  
        
        /// <summary>
        /// DistanceTravelled is overwritten each frame from the spawn x. DistanceRun accumulates
        /// only across run-state periods.
        /// </summary>
        public int DistanceTravelled;
        public int DistanceRun;
        public int DistanceFly;
        public int JumpsCount;

        public Vector3 LastResurrectPosition;

        public Queue<PowerUpModel> PowerUpsQueue = new Queue<PowerUpModel>();
    }
}
