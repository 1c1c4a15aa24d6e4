using System;
using System.Linq;
using SyroLio.Core;
using SyroLio.UI;
using RBR.Domain;
using RBR.UI.Game.Pause;
using RBR.UI.Game.PowerUps;
using RBR.UI.Game.States;
using UnityEngine;

namespace RBR.UI.Game
{
    /// <summary>
    /// Runs the game scene: builds the level and the runner, and holds the state machine that the
    /// game states and the scenery commands run on.
    /// </summary>
    [UISceneName("Game")]
    public sealed class GameSceneController : UISceneController, IStateMachineContainer
    {
        public GameSceneView View;
        public GameModel Model;

        public readonly StateMachine StateMachine;

        /// <summary>
        /// Raised on a screen tap.
        /// </summary>
        public event Action Jump;

        /// <summary>
        /// Raised when a forward boost starts (true) or ends (false).
        /// </summary>
        public event Action<bool> ForwardBoost;

        public GameSceneController()
        {
            StateMachine = new StateMachine(this);
        }

        public bool IsPlanesActive { get; set; }

        public bool IsForwardBoostactive { get; private set; }

        public GameObject GameObject
        {
            get { return gameObject; }
        }

        /// <summary>
        /// A two-player run is loaded with its GameInfo among the arguments.
        /// </summary>
        protected override void OnStart(object[] args)
        {
            base.OnStart(args);

            Model = new GameModel { MultiplayerGame = args.OfType<GameInfo>().FirstOrDefault() };

            var level = View.LevelGenerator;
            level.SetupLevel();
            Model.PlaneSequence = level.PlaneSequence;
            Model.RocketSequence = level.RocketSequence;
            Model.PowerUpSequence = level.PowerUpSequence;
            Model.TemplateSequence = level.TemplateSequence;
            Model.LevelLength = level.LevelLength;
            Model.Threshold = level.Threshold;

            var profile = AppController.Instance.Model.Profile;
            View.Unit = View.UnitFactory.CreateInstance(profile.EquippedBodyType, profile.EquippedHeadType);
            Model.Unit = View.Unit.Model;

            // One pickup per power-up type, in type order, so a sequence value v picks PowerUps[v - 1].
            // Each gets its own copy of the player's power-up model (type, level and duration).
            foreach (var powerUp in AppController.Instance.Model.PowerUpModelsList.OrderBy(powerUp => powerUp.Type))
            {
                var pickup = View.PowerUpFactory.CreateInstance(new PowerUpModel { Type = powerUp.Type, Level = powerUp.Level, Duration = powerUp.Duration });
                pickup.gameObject.SetActive(false);
                View.PowerUps.Add(pickup);
            }

            View.Setup(Model);

            SoundManager.Instance.PlayMusic(MusicTheme.Game);

            if (Model.MultiplayerGame != null)
            {
                StateMachine.ApplyState<GameWaitingForOpponentState>();
            }
            else
            {
                StateMachine.ApplyState<GamePlayAnimationState>();
            }
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            if (Input.GetMouseButtonDown(0))
            {
                Jump?.Invoke();
            }
        }

        public void OnPause()
        {
            OpenPopUp<PausePopUpController>(Model, View.MissionsController);
        }

        public void ForwardBoostAttached(bool active)
        {
            IsForwardBoostactive = active;
            ForwardBoost?.Invoke(active);
        }

        public void Next(StateCommand previousState)
        {
        }
    }
}
