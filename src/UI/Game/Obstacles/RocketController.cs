/*
 * Drives a rocket obstacle through a state machine. PrepareRocket shows the warning, LaunchRocket
 * starts the flight from a given position and AnimateDestruction knocks the rocket away in a
 * direction. Next and AnimationEnd are empty, so states change only through these calls.
 */
using SyroLio.Core;
using RBR.UI.Game.Obstacles.Rocket;
using RBR.UI.Game.Obstacles.Rocket.States;
using UnityEngine;

namespace RBR.UI.Game.Obstacles
{
    public sealed class RocketController : ObstacleBehaviour, IStateMachineContainer
    {
        public RocketView View;
        private readonly StateMachine StateMachine;

        public RocketController()
        {
            StateMachine = new StateMachine(this);
        }

        public void PrepareRocket()
        {
            StateMachine.ApplyState<RocketPrepareState>();
        }

        public void LaunchRocket(Vector2 position)
        {
            StateMachine.ApplyState<RocketFlyState>(position);
        }

        public override void AnimateDestruction(Vector2 direction)
        {
            StateMachine.ApplyState<RocketDestroyState>(direction);
        }

        protected override void AnimationEnd()
        {
        }

        public void Next(StateCommand previousState)
        {
        }

        /// <summary>
        /// Exposes the component's GameObject for IStateMachineContainer.
        /// </summary>
        public GameObject GameObject 
        {
            get { return gameObject; }
        }
    }
}
