/*
 * Persisted user state, saved as model.xml through the XML serialization policy. It holds flags,
 * login fields, the player profile, mission progress and power-up levels. Flags and strings are
 * written as XML attributes, and the profile and lists as child elements. Default supplies the
 * starting state when no saved model can be loaded: 1000 coins, the four mission types at Level1
 * and inactive, and five power-ups at Level0 with Duration 3.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using SyroLio.Configs;
using SyroLio.Data.Serialization;
using RBR.Domain;
using RBR.UI;
using RBR.UI.Game;
using RBR.UI.Game.Missions;
using RBR.UI.Game.PowerUps;
using UnityEngine;

namespace RBR
{
    public sealed class AppModel : Config<AppModel, XmlSerializationPolicy>
    {
        public const string FILE_NAME = "model.xml";
        
        /// <summary>
        /// Field initializers mark every freshly built model, Default included, as a new guest user
        /// until other values are assigned.
        /// </summary>
        [XmlAttribute] public bool IsNewUser = true;
        [XmlAttribute] public bool IsSoundOn;
        [XmlAttribute] public bool IsPlayerGuest = true;
        [XmlAttribute] public bool IsLoginSaved;
        [XmlAttribute] public bool HasRatedApp;
        
        [XmlAttribute] public string Nickname;
        [XmlAttribute] public string Password;

        /// <summary>
        /// Initialised empty so rewards can be added without a null check; Default leaves it empty.
        /// </summary>
        public List<Level> AchievementRewardsCollected = new List<Level>();
        public PersonProfile Profile;
        public List<MissionStatusData> MissionStatusList;
        public List<PowerUpModel> PowerUpModelsList;

        public AppModel() : base(FILE_NAME)
        {
        }

        /// <summary>
        /// A single shared instance: AppController assigns this object directly as the model when
        /// loading fails, so its fields change as the player plays.
        /// </summary>
        public static readonly AppModel Default = new AppModel
        {
            IsSoundOn = true,
            Profile = new PersonProfile(1000),

            MissionStatusList = new List<MissionStatusData>()
            {
                new MissionStatusData()
                {
                    MissionType = MissionType.Run,
                    CurrentLevel = Level.Level1,
                    IsActive = false
                },
                new MissionStatusData()
                {
                    MissionType = MissionType.Fly, 
                    CurrentLevel = Level.Level1,
                    IsActive = false
                },
                new MissionStatusData()
                {
                    MissionType = MissionType.Jump,
                    CurrentLevel = Level.Level1,
                    IsActive = false
                },
                new MissionStatusData() 
                {
                    MissionType = MissionType.Dodge,
                    CurrentLevel = Level.Level1,
                    IsActive = false
                }
            },
            
            PowerUpModelsList = new List<PowerUpModel>()
            {
                new PowerUpModel()
                {
                    Level = Level.Level0,
                    Duration = 3,
                    Type = PowerUpType.Wings
                },
                
                new PowerUpModel()
                {
                    Level = Level.Level0,
                    Duration = 3,
                    Type = PowerUpType.Stroller
                },
                
                new PowerUpModel()
                {
                    Level = Level.Level0,
                    Duration = 3,
                    Type = PowerUpType.Magnet
                },
                
                new PowerUpModel()
                {
                    Level = Level.Level0,
                    Duration = 3,
                    Type = PowerUpType.ForwardBoost
                },
                
                new PowerUpModel()
                {
                    Level = Level.Level0,
                    Duration = 3,
                    Type = PowerUpType.Crusher
                }
            }
        };
    }
}
