using PlayFab.ClientModels;
using UnityEngine;
using UnityEngine.UI;

namespace RBR.UI.MainMenu.Leaderboards.Components
{
	/// <summary>
	/// One leaderboard row: rank, player name and value.
	/// </summary>
	public sealed class LeaderboardPlayerItem : MonoBehaviour
	{
		public Text Position;
		public Text PlayerName;
		public Text Value;

		public void Setup(PlayerLeaderboardEntry entry)
		{
			// PlayFab ranks from 0.
			Position.text = (entry.Position + 1).ToString();
			PlayerName.text = entry.DisplayName;
			Value.text = entry.StatValue.ToString();
		}
	}
}
