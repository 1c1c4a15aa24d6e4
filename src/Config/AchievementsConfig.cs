/*
 * Serializable holder for the list of achievement item data; unlike the loaded configs, it does
 * not derive from Config and has no file name.
 */
using System;
using System.Collections.Generic;
using Assets.Source.RBR.UI.MainMenu.Achievements.Domain;
using SyroLio.Configs;
using SyroLio.Data.Serialization;
using RBR.UI.Game.Missions;

namespace RBR.Config
{
	[Serializable]
	public sealed class AchievementsConfig
	{
		public List<AchievementsItemData> AchievementsList = new List<AchievementsItemData>();
	}
}
