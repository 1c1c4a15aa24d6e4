/*
 * Holds the four game-over panels set in the inspector, so the pop-up controller can switch
 * between them and wire their buttons.
 */
using RBR.UI.Game.GameOver.Components;
using UnityEngine;


namespace RBR.UI.Game.GameOver
{
	public sealed class GameOverPopUpView : MonoBehaviour
	{
		public GameOverContinueRunComponent ContinueRunComponent;
		public GameOverDoubleCoinsComponent DoubleCoinsComponent;
		public GameOverMissionStatusComponent MissionStatusComponent;
		public GameOverEndGameButtonsComponent EndGameButtonsComponent;


	}
}
