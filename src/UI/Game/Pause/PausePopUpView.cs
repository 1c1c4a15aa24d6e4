/*
 * Holds the pause pop-up's controls, the scene controller used to end the game, and the mission
 * list holder with its item template.
 */
using SyroLio.UI;
using RBR.UI.Game.Missions;
using RBR.UI.Game.Missions.Components;
using UnityEngine;
using UnityEngine.UI;

namespace RBR.UI.Game.Pause
{
    public sealed class PausePopUpView : UIViewWithModel<GameModel>
    {
        public GameSceneController SceneController;
        public Toggle SoundToggle;
        public Button ExitMenu;
        public Button Resume;
        public RectTransform MissionsHolder;
        public MissionsItemBehaviour MissionClonnableItem;
    }
}
