/*
 * Serializable list of the reward levels already collected.
 */
using System;
using System.Collections.Generic;
using RBR.UI;

namespace RBR.Domain
{
	[Serializable]
	public sealed class AchievementRewardsData
	{
		public List<Level> CollectedRewards = new List<Level>();
	}
}
