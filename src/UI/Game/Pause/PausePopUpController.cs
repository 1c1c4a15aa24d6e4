/*
 * Pause pop-up. On open it shows the saved sound setting and lists the current missions with their
 * scores. It also stops time in single-player games and mutes sound effects. On close or release
 * it restores time and effect volume and removes its button listeners. Resume and the Android back
 * button just close it, while exit closes it and ends the game.
 */
using System.Collections.Generic;
using SyroLio.Core;
using SyroLio.UI;
using RBR.Net;
using RBR.Net.Commands;
using RBR.UI.Components;
using RBR.UI.Game.Missions;
using RBR.UI.Game.Missions.Components;
using RBR.UI.Game.States;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace RBR.UI.Game.Pause
{
    public sealed class PausePopUpController : UIPopUpController
    {
        [SerializeField] private PausePopUpView _view;
        private List<MissionsItemBehaviour> _missionItems;

        protected override void OnStart(object[] args)
        {
            base.OnStart(args);

            // Set before the listener is added, so this sync does not call OnSoundClicked and save
            // the setting again.
            _view.SoundToggle.isOn = AppController.Instance.Model.IsSoundOn;

            _view.Resume.onClick.AddListener(OnResumeClicked);
            _view.ExitMenu.onClick.AddListener(OnExitMenuClicked);

            _view.SoundToggle.onValueChanged.AddListener(OnSoundClicked);

            _missionItems = new List<MissionsItemBehaviour>();
            // args[0] must be the GameModel and args[1] the MissionsController.
            _view.Model = (GameModel)args[0];
            var missionsController = (MissionsController) args[1];
            missionsController.SetupValues();
            for (var i = 0; i < missionsController.CurrentMissionsData.Count; i++)
            {
                var missionItem = Instantiate(_view.MissionClonnableItem, _view.MissionsHolder);
                missionItem.Setup(missionsController.CurrentMissionsData[i]);
                // Each item is cloned from the template under MissionsHolder and animated to its
                // final value. The clones are destroyed in OnClose.
                missionItem.AnimateScore(missionItem.Data.FinalValue);
                _missionItems.Add(missionItem);
            }

            // Multiplayer games keep running at normal speed, while single-player games freeze.
            Time.timeScale = _view.Model.MultiplayerGame != null ? 1f : 0f;
            SoundManager.Instance.ChangeEffectsVolume(0);
        }

        protected override void OnClose()
        {
            base.OnClose();
            foreach (var missionsItemBehaviour in _missionItems)
            {
                Destroy(missionsItemBehaviour.gameObject);
            }
            ClosePopUpActions();
        }

        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();
            // Also run here, so time, volume and listeners are restored on this path too.
            ClosePopUpActions();
        }

        private void ClosePopUpActions()
        {
            Time.timeScale = 1f;
            // Effects return at full volume only if they are still enabled, and OnSoundClicked may
            // have changed that while the pop-up was open.
            SoundManager.Instance.ChangeEffectsVolume(SoundManager.Instance.IsSoundEffectEnabled == true ? 1 : 0);
            _view.Resume.onClick.RemoveListener(OnResumeClicked);
            _view.ExitMenu.onClick.RemoveListener(OnExitMenuClicked);
            _view.SoundToggle.onValueChanged.RemoveListener(OnSoundClicked);
        }

        private void OnResumeClicked()
        {
            Close();
        }

        private void OnExitMenuClicked()
        {
            // Closing first restores the time scale. The false argument makes GameOverState go to
            // the main menu instead of restarting.
            Close();
            _view.SceneController.StateMachine.ApplyState<GameOverState>(false);
        }
       
        private void OnSoundClicked(bool isOn)
        {
            // Reads the toggle rather than the argument, and applies the one setting to both
            // effects and music.
            AppController.Instance.Model.IsSoundOn = _view.SoundToggle.isOn;
            AppController.Instance.Model.SetChanged();

            SoundManager.Instance.IsSoundEffectEnabled = _view.SoundToggle.isOn;
            SoundManager.Instance.IsBackgroundMusicEnabled = _view.SoundToggle.isOn;
        }

        protected override void OnAndroidBackButtonClicked()
        {
            base.OnAndroidBackButtonClicked();
            Close();
        }
    }
}
