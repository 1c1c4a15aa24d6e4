/*
 * Serializable mission tables, one list of mission item data for each of the run, fly, jump and
 * dodge mission types; like the achievements holder, it has no Config base or file name.
 */
using System;
using System.Collections.Generic;
using SyroLio.Configs;
using SyroLio.Data.Serialization;
using RBR.UI.Game.Missions;

namespace RBR.Config
{
	[Serializable]
	public sealed class MissionsConfig
	{
		public List<MissionsItemData> RunMissionsList = new List<MissionsItemData>();
		public List<MissionsItemData> FlyMissionsList = new List<MissionsItemData>();
		public List<MissionsItemData> JumpMissionsList = new List<MissionsItemData>();
		public List<MissionsItemData> DodgeMissionsList = new List<MissionsItemData>();
	}
}
