using UnityEngine;

namespace RBR.UI.MainMenu.Menu.Components
{
	/// <summary>
	/// Sits on the main menu's Achievements button and lights it while enabled, that is while a
	/// reward is waiting to be claimed.
	/// </summary>
	public sealed class AchievementsButtonComponent : MonoBehaviour
	{
		public GameObject Highlight;

		private void OnEnable()
		{
			Highlight.SetActive(true);
		}

		private void OnDisable()
		{
			Highlight.SetActive(false);
		}
	}
}
