using System;
using SyroLio.Core;
using RBR.Config;
using RBR.UI.Game.Obstacles.Plane.States;
using UnityEngine;

namespace RBR.UI.Game.Obstacles.Plane
{
    /// <summary>
    /// A plane driven by states: it flies in, then flies from one road-map point to the next and
    /// fires at each, then flies away.
    /// </summary>
    public sealed class PlaneController : MonoBehaviour, IStateMachineContainer
    {
        public event Action<PlaneController> Deactivated;
        public event Action Shot;

        public PlaneView View;
        private readonly StateMachine StateMachine;

        private int _nextPoint;

        public PlaneController()
        {
            StateMachine = new StateMachine(this);
        }

        public PlaneData Data { get; private set; }

        /// <summary>
        /// A larger value means a slower flight.
        /// </summary>
        public float FlySpeedMultiplier { get; set; }

        /// <summary>
        /// The plane is activated here, so its states run from the start.
        /// </summary>
        public void Setup(PlaneData data, float speedMultiplier)
        {
            Data = data;
            FlySpeedMultiplier = speedMultiplier;
            _nextPoint = 1;

            gameObject.SetActive(true);
            View.RectTransformHolder.anchoredPosition = data.PositionOffScreen;
            StateMachine.ApplyState<PlaneAppearState>(data.RoadMapPoints[0]);
        }

        /// <summary>
        /// The turn lights on the side the plane turns to blink before it goes.
        /// </summary>
        public void FlyNext()
        {
            if (_nextPoint < Data.RoadMapPoints.Length)
            {
                var target = Data.RoadMapPoints[_nextPoint++];
                var turnLights = target.x < View.RectTransformHolder.anchoredPosition.x ? View.LeftTurnLights : View.RightTurnLights;
                StateMachine.ApplyState<PlaneFlyNextState>(target, turnLights);
            }
            else
            {
                StateMachine.ApplyState<PlaneFlyAwayState>(Data.PositionFlyAway);
            }
        }

        public void Fire()
        {
            StateMachine.ApplyState<PlaneFiringState>();
            Shot?.Invoke();
        }

        public void PlaneFlewAway()
        {
            Deactivated?.Invoke(this);
        }

        public void Next(StateCommand previousState)
        {
        }

        public GameObject GameObject
        {
            get { return gameObject; }
        }
    }
}
