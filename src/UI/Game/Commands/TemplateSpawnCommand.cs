/*
 * Lays out one obstacle template: args[0] indexes the configured template list, and its items are
 * sorted by kind into coins, lego obstacles, and short, middle and long platforms. Each piece
 * comes from the view pool for its kind, is placed at its offset 80 units ahead of the unit, and
 * is queued in template order. Scheduled updates return pieces to their pools once they fall 30
 * units behind the unit. The command finishes on the first update that finds all five queues
 * empty.
 */
using System.Collections.Generic;
using UnityEngine;
using LinqTools;
using RBR.UI.Game.States;
using RBR.UI.Game.Obstacles;
using RBR.Config;

namespace RBR.UI.Game.Commands
{
    public sealed class TemplateSpawnCommand : GameState
    {
        /// <summary>
        /// Each queue holds the pieces of one kind still in play, oldest first, and is paired with
        /// the pool it was taken from.
        /// </summary>
        private Queue<MonoBehaviour> _currentCoinFigure;
        private Queue<MonoBehaviour> _currentLegoDoubleFigure;
        private Queue<MonoBehaviour> _currentPlatformShortFigure;
        private Queue<MonoBehaviour> _currentPlatformMiddleFigure;
        private Queue<MonoBehaviour> _currentPlatformLongFigure;

        /// <summary>
        /// Lego types in the same order as the lego positions, so Spawn can pair the two by index.
        /// </summary>
        private List<LegoType> _legoTypesToSpawn;

        private bool _templateFinished;

        public TemplateSpawnCommand() {
        }

        protected override void OnStart(object[] args) {
            base.OnStart(args);

            var index = (int)args [0];
            var templateInfo = AppController.Instance.Templates.TemplateList [index];

            _currentCoinFigure = new Queue<MonoBehaviour>();
            _currentLegoDoubleFigure = new Queue<MonoBehaviour>();
            _currentPlatformShortFigure = new Queue<MonoBehaviour>();
            _currentPlatformMiddleFigure = new Queue<MonoBehaviour>();
            _currentPlatformLongFigure = new Queue<MonoBehaviour>();

            _legoTypesToSpawn = new List<LegoType>();

            var coinPositionList = new List<Vector2>();
            var legoPositionList = new List<Vector2>();
            var platformShortPositionList = new List<Vector2>();
            var platformMiddlePositionList = new List<Vector2>();
            var platformLongPositionList = new List<Vector2>();
            for (int i = 0; i < templateInfo.TemplateItems.Count; i++) {
                var item = templateInfo.TemplateItems[i];
                if (item.ItemType == TemplateItemType.Coins) {
                    coinPositionList.Add(item.Position);
                }
                else if (item.ItemType == TemplateItemType.Obstacle) {
                    legoPositionList.Add(item.Position);
                    _legoTypesToSpawn.Add(item.LegoType);
                }
                else if (item.ItemType == TemplateItemType.Platform) {
                    // A platform item with any other PlatformType matches no branch and is
                    // dropped.
                    if (item.Platform == PlatformType.Short) {
                        platformShortPositionList.Add(item.Position);
                    }
                    else if (item.Platform == PlatformType.Middle) {
                        platformMiddlePositionList.Add(item.Position);
                    }
                    else if (item.Platform == PlatformType.Long) {
                        platformLongPositionList.Add(item.Position);
                    }
                }
            }

            Spawn(coinPositionList, _currentCoinFigure, View.CoinsPool);
            Spawn(legoPositionList, _currentLegoDoubleFigure, View.LegoDoublePool);
            Spawn(platformShortPositionList, _currentPlatformShortFigure, View.PlatformsShortPool);
            Spawn(platformMiddlePositionList, _currentPlatformMiddleFigure, View.PlatformsMiddlePool);
            Spawn(platformLongPositionList, _currentPlatformLongFigure, View.PlatformsLongPool);

            ScheduleUpdate(0.1f, true);
        }

        protected override void OnScheduledUpdate() {
            base.OnScheduledUpdate();

            // The finish check runs before pieces are returned, so the command ends one update
            // after the last piece goes back to its pool; a template with no items finishes on the
            // first update.
            if (IsTemplateFinished()) {
                FinishCommand(true);
            } else {
                TryReturnToPool(_currentCoinFigure, View.CoinsPool);
                TryReturnToPool(_currentLegoDoubleFigure, View.LegoDoublePool);
                TryReturnToPool(_currentPlatformShortFigure, View.PlatformsShortPool);
                TryReturnToPool(_currentPlatformMiddleFigure, View.PlatformsMiddlePool);
                TryReturnToPool(_currentPlatformLongFigure, View.PlatformsLongPool);
            }
        }

        private bool IsTemplateFinished() {
            if (_currentCoinFigure.Count == 0
                && _currentLegoDoubleFigure.Count == 0
                && _currentPlatformShortFigure.Count == 0
                && _currentPlatformMiddleFigure.Count == 0
                && _currentPlatformLongFigure.Count == 0) {

                return true;
            }

            return false;
        }

        private void Spawn(List<Vector2> positions, Queue<MonoBehaviour> figure, SyroLio.UI.Pool<MonoBehaviour> pool) {

            // Identifying the lego queue by reference lets this one method also apply each
            // obstacle's LegoType, taken from _legoTypesToSpawn at the same index as its position.
            if (figure == _currentLegoDoubleFigure) {
                for (int i = 0; i < positions.Count; i++) {
                    // The item position is an offset from the unit; e.g. offset (5, 2) with the
                    // unit at x 40 places the piece at (125, 2).
                    var obstacle = pool.Get(positions [i] + new Vector2(View.Unit.transform.position.x + 80f, 0f));
                    obstacle.GetComponent<LegoController>().UpdateLegoType (_legoTypesToSpawn[i]);
                    figure.Enqueue(obstacle);
                }
            } else {
                for (int i = 0; i < positions.Count; i++) {
                    var obstacle = pool.Get(positions [i] + new Vector2(View.Unit.transform.position.x + 80f, 0f));
                    figure.Enqueue(obstacle);
                }
            }
        }

        private void TryReturnToPool(Queue<MonoBehaviour> figure, SyroLio.UI.Pool<MonoBehaviour> pool) {
            // Pieces leave only in template order: the loop stops at the first head still in
            // range, even if later pieces have already passed.
            while (figure.Count > 0 
                   && figure.Peek().transform.position.x < View.Unit.transform.position.x - 30f) {
                pool.Return(figure.Dequeue());
            }
        }
    }
}
