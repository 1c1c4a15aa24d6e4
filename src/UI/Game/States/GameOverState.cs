/*
 * Ends a run. The unit switches to its dead state, six statistics and any coins earned are sent to
 * the web server gateway, music stops and the saved profile totals grow. It may then open the rate
 * pop-up. After that closes, or straight away, it loads the game scene again when args[0] is true,
 * or the main menu otherwise.
 */
using SyroLio.Core;
using RBR.Net;
using RBR.Net.Commands;
using RBR.UI.MainMenu;
using RBR.UI.Game.RateUs;
using SyroLio.Commands;
using System;
using System.Collections.Generic;
using RBR.UI.Game.Missions;
using RBR.UI.Game.Unit.States;

namespace RBR.UI.Game.States
{
    public sealed class GameOverState : GameState
    {
        private bool _needToRestart;
        private bool _needToRateGame;
        private float _delayToChangeScene = 0.01f;

        protected override void OnStart(object[] args)
        {
            base.OnStart(args);
            View.Unit.StateMachine.ApplyState<UnitDeadState>();
            
            // Total and longest distance go to the single-player or the multiplayer statistic
            // depending on whether MultiplayerGame is set. Both send the same distance.
            var statistics = new List<PlayFabStatisticItem>();
            statistics.Add(new PlayFabStatisticItem()
            {
                Type = Model.MultiplayerGame == null ? StatisticType.SingleplayerTotalDistance : StatisticType.MultiplayerTotalDistance,
                Value = Controller.Model.DistanceTravelled
            });
            statistics.Add(new PlayFabStatisticItem()
            {
                Type = Model.MultiplayerGame == null ? StatisticType.SingleplayerLongestDistance : StatisticType.MultiplayerLongestDistance,
                Value = Controller.Model.DistanceTravelled
            });
            // Each run counts as one game. The multiplayer counters send 1 or 0, and a win counts
            // only in a multiplayer game that IsWinner marks as won.
            statistics.Add(new PlayFabStatisticItem()
            {
                Type = StatisticType.TotalGamesPlayed,
                Value = 1
            });
            statistics.Add(new PlayFabStatisticItem()
            {
                Type = StatisticType.MultiplayerGamesPlayed,
                Value = Model.MultiplayerGame == null ? 0 : 1
            });
            statistics.Add(new PlayFabStatisticItem()
            {
                Type = StatisticType.MultiplayerGamesWon,
                Value = Model.MultiplayerGame != null && Model.MultiplayerGame.IsWinner ? 1 : 0
            });
            statistics.Add(new PlayFabStatisticItem()
            {
                Type = StatisticType.TotalJumps,
                Value = Model.Jumps
            });
            RBRWebServerGateway.Instance.UpdatePlayerStatistics(statistics);

            // Coins are sent only when the run earned some.
            if (Model.Coins > 0)
            {
                RBRWebServerGateway.Instance.UpdatePlayerCoins(Model.Coins, false);
            }
            
            SoundManager.Instance.StopMusic();
            // args[0] must be a bool: true restarts the game, false returns to the main menu.
            _needToRestart = (bool) args[0];
            
            var appModel = AppController.Instance.Model;
            appModel.Profile.TotalJumps += Model.Jumps;
            appModel.Profile.DistanceRun += Model.DistanceTravelled;
            appModel.Profile.TotalGames++;
            appModel.Profile.GamesPlayedFromLastRate++;
            appModel.SetChanged();
            // Prompts on the very first game, or after at least three games since the last prompt.
            // For example, a counter of 2 becomes 3 here and triggers the prompt.
            _needToRateGame = appModel.Profile.TotalGames == 1 || appModel.Profile.GamesPlayedFromLastRate >= 3;
            // Once the app has been rated, the prompt never shows again.
            if (appModel.HasRatedApp)
                _needToRateGame = false;

            if (_needToRateGame)
            {
                // The counter restarts at zero when the prompt opens, so the next prompt needs
                // three more games.
                appModel.Profile.GamesPlayedFromLastRate = 0;
                appModel.SetChanged();
                // The scene is loaded from this responder rather than here, so it waits for the
                // pop-up.
                Controller.OpenPopUp<RateUsPopUpController>()
                    .AddResponder(new Responder<PopUpOpenCommand>(OnRateUsPopClosed));
            }
            else
            {
                LoadNextScene();
            }
            
        }

        private void OnRateUsPopClosed(PopUpOpenCommand obj)
        {
            LoadNextScene();
        }

        private void LoadNextScene()
        {
            if (_needToRestart)
            {
                Controller.LoadScene<GameSceneController>();
            }
            else
            {
                Controller.LoadScene<MainMenuSceneController>();
            }
        }

    }
}
