/*
 * Singleton holding configuration tables keyed by Level: one for achievements and four mission
 * dictionaries for run, fly, jump and dodge. MissionsList starts empty and gains entries only when
 * code adds them; it does not track the four dictionaries on its own.
 */
using System.Collections.Generic;
using Assets.Source.RBR.UI.MainMenu.Achievements.Domain;
using SyroLio.Core;
using RBR.UI;
using RBR.UI.Game.Missions;

namespace RBR.UI
{
	public sealed class PlayFabConfigs : MonoSingleton<PlayFabConfigs>
	{
	    //Archievements
	    public Dictionary<Level, AchievementsItemData> AchievementsDictionary = new Dictionary<Level, AchievementsItemData>();

		//Missions
		public Dictionary<Level, MissionsItemData> RunMissionsDictionay = new Dictionary<Level, MissionsItemData>();
		public Dictionary<Level, MissionsItemData> FlyMissionsDictionay = new Dictionary<Level, MissionsItemData>();
		public Dictionary<Level, MissionsItemData> JumpMissionsDictionay = new Dictionary<Level, MissionsItemData>();
		public Dictionary<Level, MissionsItemData> DodgeMissionsDictionay = new Dictionary<Level, MissionsItemData>();
	    public List<Dictionary<Level, MissionsItemData>> MissionsList = new List<Dictionary<Level, MissionsItemData>>();
	}
}
