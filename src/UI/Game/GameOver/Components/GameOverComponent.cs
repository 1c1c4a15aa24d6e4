/*
 * Defines the panels of the game-over pop-up. Each panel derives from a base whose two virtual
 * hooks do nothing by default. The pop-up controller calls OnShowComponent with an argument
 * specific to the panel when the panel is shown, and ShowVideoAdFeedback when a rewarded video
 * ends. The continue panel chooses between the free and bought heart, the double-coins panel pays
 * its bonus in scheduled steps while coins fly to the counter, and the missions panel clones one
 * item per current mission.
 */
using System.Collections.Generic;
using SyroLio.Core;
using RBR.UI.Game.Missions;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;


namespace RBR.UI.Game.GameOver.Components
{
	public class GameOverComponent : MonoScheduledBehaviour
	{
		/// <summary>
		/// The argument's type depends on the panel: a distance string, the GameSceneController or
		/// the MissionsController. A wrong type makes the panel's cast throw.
		/// </summary>
		public virtual void OnShowComponent(object obj)
		{
			
		}

		public virtual void ShowVideoAdFeedback(ShowResult result)
		{
			
		}
	}

	public sealed class GameOverContinueRunComponent : GameOverComponent
	{
		public Button UseHeartButton;
		public Button BuyHeartButton;
		public Button WatchVideoButton;
		public Button CancelButton;

		[SerializeField] private Text _messageText;
		[SerializeField] private Text _cancelButtonText;
		[SerializeField] private Text _buyHeartCostText;

		public bool FreeHeartUsed;
		public bool VideoAdWatched;
		public int HeartCostInCoins;
		public int HeartUsedTimes;
		
		
		public override void OnShowComponent(object obj)
		{
			// The free heart is offered until FreeHeartUsed is set; after that, the buy button
			// takes its place.
			UseHeartButton.gameObject.SetActive(!FreeHeartUsed);
			BuyHeartButton.gameObject.SetActive(FreeHeartUsed);
			WatchVideoButton.gameObject.SetActive(true);
			
			WatchVideoButton.interactable = !VideoAdWatched;
			
			
			// The cost grows with each purchase. With HeartCostInCoins 100 and one heart already
			// bought, the next one costs 200. Buying needs strictly more coins than the cost, so
			// exactly 200 coins leaves the button disabled.
			var heartCost = HeartCostInCoins * (HeartUsedTimes + 1);
			BuyHeartButton.interactable = MonoSingleton<AppController>.Instance.Model.Profile.Coins - heartCost > 0;
			_buyHeartCostText.text = heartCost.ToString();
			
			// The controller passes DistanceTravelled.ToString() here.
			string distance = (string)obj;
			_messageText.text = string.Format("You ran for {0} meters.\nDo you want to continue?", distance);
			_cancelButtonText.text = "Cancel";

		}

		public override void ShowVideoAdFeedback(ShowResult result)
		{
			if (result == ShowResult.Finished)
			{
				_messageText.text = "Congratulations!\nYou can now continue your run";
			}
			else if (result == ShowResult.Skipped)
			{
				_messageText.text = "You have to watch video entirely to continue your run";
			}
			else if (result == ShowResult.Failed)
			{
				_messageText.text = "Loading video failed. Try again later";
			}
			
			// After a finished video, the heart and video buttons are hidden, leaving only Cancel
			// relabelled OK, which the controller then treats as continuing the run. Skipped or
			// failed results keep the earlier button choice.
			UseHeartButton.gameObject.SetActive(!FreeHeartUsed && result != ShowResult.Finished);
			BuyHeartButton.gameObject.SetActive(FreeHeartUsed && result != ShowResult.Finished);
			WatchVideoButton.gameObject.SetActive(result != ShowResult.Finished);
			_cancelButtonText.text = "OK";
		}
		
		
	}

	public sealed class GameOverDoubleCoinsComponent : GameOverComponent
	{
		public Button WatchVideoButton;
		public Button CancelButton;

		[SerializeField] private Text _messageText;
		[SerializeField] private Text _cancelButtonText;
		[SerializeField] private GameObject _dummyCoinsHolder;
		[SerializeField] private GameObject[] _dummyCoins;

		private GameSceneController _gameSceneController;
		private int _coinsToDouble;
		private int _coinsPerDummyCoin;
		private int _counter;
		
		
		public override void OnShowComponent(object obj)
		{
			// The coin total is captured now, so the bonus equals the coins held when the panel
			// opened.
			_gameSceneController = (GameSceneController)obj;
			_coinsToDouble = _gameSceneController.Model.Coins;
			
			_messageText.text = string.Format("You collected {0} coins.\nDo you want to double?", _coinsToDouble.ToString());
			_cancelButtonText.text = "Cancel";
		}

		public override void ShowVideoAdFeedback(ShowResult result)
		{
			WatchVideoButton.gameObject.SetActive(result != ShowResult.Finished);
			// Cancel is locked during the payout. It is unlocked on the last scheduled tick, or
			// below for results that didn't finish.
			CancelButton.interactable = false;
			_cancelButtonText.text = "OK";
			if (result == ShowResult.Finished)
			{
				_dummyCoinsHolder.SetActive(true);
				_messageText.text = string.Format("Congratulations!\nYou received additional {0} coins", _coinsToDouble);
				
				// The division is integer, and the remainder is paid on the last tick. For
				// example, 23 coins over 5 dummy coins pays 4 per tick; after five ticks that is
				// 20, so the last tick adds 3 more.
				_coinsPerDummyCoin = _coinsToDouble / _dummyCoins.Length;
				
				// The whole flight fits in about two seconds. Coin i starts i durations later and
				// begins shrinking half a duration into its flight.
				var duration = 2f / _dummyCoins.Length;
				for (int i = 0; i < _dummyCoins.Length; i++)
				{
					_dummyCoins[i].MoveTo(_gameSceneController.View.Coins.transform.position, duration, duration * i);
					_dummyCoins[i].ScaleTo(Vector3.zero, duration, duration * i + duration * 0.5f);
					ScheduleUpdate(duration, true);
				}
				// Returning here skips the Cancel unlock below; the final tick unlocks it instead.
				return;
			}
			else if (result == ShowResult.Skipped)
			{
				_messageText.text = "You have to watch video entirely to double you coins";
			}
			else if (result == ShowResult.Failed)
			{
				_messageText.text = "Loading video failed. Try again later";
			}
			
			CancelButton.interactable = true;
		}


		protected override void OnScheduledUpdate()
		{
			_counter++;
			// Each tick credits one coin's share, and SetChanged below tells the model's observers
			// about the new total.
			_gameSceneController.Model.Coins += _coinsPerDummyCoin;
			
			// On the tick that matches the coin count, the remainder makes the total bonus exactly
			// _coinsToDouble. Cancel is unlocked and the scheduling stops.
			if (_counter == _dummyCoins.Length)
			{
				CancelButton.interactable = true;
				_gameSceneController.Model.Coins += _coinsToDouble - _coinsPerDummyCoin * _counter;
				UnscheduleUpdate();
			}
			_gameSceneController.Model.SetChanged();
		}		
	}

	public sealed class GameOverEndGameButtonsComponent : GameOverComponent
	{
		public Button PlayAgainButton;
		public Button BackToMenuButton;
		public Button FacebookShareButton;
	}

	public sealed class GameOverMissionStatusComponent : GameOverComponent
	{
		[SerializeField] private RectTransform _missionsHolder;
		[SerializeField] private Missions.Components.MissionsItemBehaviour _clonnableItem;
		[SerializeField] private UnitAnimation.GameOverPopUpUnitAnimationController _unitAnimation;
		
		public Button CloseButton;
		public Text WinnerText;

		private List<Missions.Components.MissionsItemBehaviour> _missionItems;

		public override void OnShowComponent(object obj)
		{
			MissionsController missions = (MissionsController)obj;

			// A new list is built each time the panel is shown. Each mission is cloned under
			// _missionsHolder and animates its score up to its final value.
			_missionItems = new List<Missions.Components.MissionsItemBehaviour>();
			for (int i = 0; i < missions.CurrentMissionsData.Count; i++)
			{
				var mission = Instantiate(_clonnableItem, _missionsHolder);
				mission.Setup(missions.CurrentMissionsData[i]);
				mission.AnimateScore(mission.Data.FinalValue);
				_missionItems.Add(mission);
			}
		}

		public void Animate(bool isWinner)
		{
			var profile = MonoSingleton<AppController>.Instance.Model.Profile;
			// The win flag, together with the equipped body and head, is passed to the preview so
			// it picks a celebrating or losing pose.
			_unitAnimation.SetOutfitAndAnimate(profile.EquippedBodyType, profile.EquippedHeadType, isWinner);
		}

	}
}
