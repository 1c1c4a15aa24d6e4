/*
 * Distance and count statistics, split into singleplayer, multiplayer and overall play; renaming a
 * member renames its statistic.
 */
namespace RBR.Net.Commands
{
	/// <summary>
	/// PlayFab statistic names (ToString()).
	/// </summary>
	public enum StatisticType
	{
		SingleplayerLongestDistance,
		SingleplayerTotalDistance,
		MultiplayerLongestDistance,
		MultiplayerTotalDistance,
		MultiplayerGamesWon,
		MultiplayerGamesPlayed,
		TotalGamesPlayed,
		TotalJumps
	}
}
