/*
 * One statistic entry: the statistic type and its integer value.
 */
using System;
using PlayFab.ClientModels;
using RBR.Net.Commands;

namespace RBR.UI
{
	public sealed class PlayFabStatisticItem
	{
		public StatisticType Type;
		public int Value;
	}
}
