using System.Collections.Generic;
using UnityEngine;

namespace RBR.UI.Game.Missions
{
    /// <summary>
    /// The run's missions: one per mission kind, at the level the player has reached in it.
    /// </summary>
    public sealed class MissionsController : MonoBehaviour
    {
        public readonly List<MissionsItemData> CurrentMissionsData = new List<MissionsItemData>();

        private GameModel _model;

        /// <summary>
        /// A mission kind whose current level has no entry in the title data (all levels done, or
        /// the missions were not downloaded) is left out.
        /// </summary>
        public void Setup(GameModel model)
        {
            _model = model;
            foreach (var status in AppController.Instance.Model.MissionStatusList)
            {
                MissionsItemData data;
                if (GetLevels(status.MissionType).TryGetValue(status.CurrentLevel, out data))
                {
                    CurrentMissionsData.Add(new MissionsItemData
                    {
                        Level = data.Level, TargetValue = data.TargetValue, MissionType = status.MissionType
                    });
                }
            }
        }

        public void SetupValues()
        {
            foreach (var mission in CurrentMissionsData)
            {
                mission.FinalValue = GetRunValue(mission.MissionType);
            }
        }

        /// <summary>
        /// Sets the values at the end of the run. Each mission that reached its target moves on to
        /// its next level and earns a star, which the achievements count.
        /// </summary>
        public void SetupFinalValues()
        {
            SetupValues();

            var appModel = AppController.Instance.Model;
            foreach (var mission in CurrentMissionsData)
            {
                if (mission.FinalValue >= mission.TargetValue)
                {
                    appModel.MissionStatusList.Find(status => status.MissionType == mission.MissionType).CurrentLevel = mission.Level + 1;
                    appModel.Profile.StarsCount++;
                }
            }
            appModel.SetChanged();
        }

        private int GetRunValue(MissionType type)
        {
            switch (type)
            {
                case MissionType.Run: return _model.DistanceRun;
                case MissionType.Fly: return _model.DistanceFly;
                case MissionType.Jump: return _model.Jumps;
                default: return _model.Dodges;
            }
        }

        private static Dictionary<Level, MissionsItemData> GetLevels(MissionType type)
        {
            var configs = PlayFabConfigs.Instance;
            switch (type)
            {
                case MissionType.Run: return configs.RunMissionsDictionay;
                case MissionType.Fly: return configs.FlyMissionsDictionay;
                case MissionType.Jump: return configs.JumpMissionsDictionay;
                default: return configs.DodgeMissionsDictionay;
            }
        }
    }
}
