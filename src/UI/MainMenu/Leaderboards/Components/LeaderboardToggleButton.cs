using System;
using UnityEngine;
using UnityEngine.UI;
using StatisticType = RBR.Net.Commands.StatisticType;

namespace RBR.UI.MainMenu.Leaderboards.Components
{
	/// <summary>
	/// A leaderboard tab: its button shows the board of its statistic.
	/// </summary>
	public sealed class LeaderboardToggleButton : MonoBehaviour
	{
		public Button Button;

		public StatisticType Type { get; set; }

		public event Action<StatisticType> Clicked;

		private void Awake()
		{
			Button.onClick.AddListener(OnClicked);
		}

		/// <summary>
		/// The open tab cannot be pressed again.
		/// </summary>
		public void Activate(bool isActive)
		{
			Button.interactable = !isActive;
		}

		private void OnClicked()
		{
			Clicked?.Invoke(Type);
		}
	}
}
