/*
 * Holds references to the multiplayer pop-up's five panels. MultiplayerPopUpController switches
 * between them with ShowComponent and wires the buttons of four of them.
 */
using RBR.UI.MainMenu.Multiplayer.Components;
using UnityEngine;

namespace RBR.UI.MainMenu.Multiplayer
{
	public sealed class MultiplayerPopUpView : MonoBehaviour
	{
		public MultiplayerAcceptOrDeclineComponent AcceptOrDeclineComponent;
		public MultiplayerRandomOrInviteComponent RandomOrInviteComponent;
		public MultiplayerStartGameComponent StartGameComponent;
		public MultiplayerCancelComponent CancelComponent;
		public MultiplayerGameUnavailableComponent GameUnavailableComponent;
	}
}
