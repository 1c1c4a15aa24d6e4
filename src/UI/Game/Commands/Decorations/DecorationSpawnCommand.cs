/*
 * Keeps scenery cycling past the unit: each subclass supplies an array of decoration objects, and
 * the base tracks one of them at a time. After a random 0.1–3 delay, a check hides the tracked
 * object once it falls 30 units behind the unit, swaps in a random replacement 100 units ahead
 * whenever the tracked one is inactive, and schedules the next check. TileReplicatorCommand only
 * hands the unit to each tile replicator at start.
 */
using System;
using UnityEngine;
using RBR.UI.Game.States;
using RBR.Config;

namespace RBR.UI.Game.Commands.Decorations
{
    public abstract class DecorationSpawnCommand : GameState
    {
        protected GameObject[] _decorationSet;

        private GameObject _currentDecoration;
        private float _minRange = 0.1f;
        private float _maxRange = 3f;

        protected DecorationSpawnCommand() {
        }

        /// <summary>
        /// Must assign _decorationSet; OnStart calls it before the first pick, and the set needs at
        /// least one element.
        /// </summary>
        protected abstract void ChooseDecorationSet();

        protected override void OnStart(object[] args) {
            base.OnStart(args);

            ChooseDecorationSet();

            // The first pick may be inactive, and then the first check places it ahead instead of
            // waiting for it to pass.
            _currentDecoration = NextDecoration(_decorationSet);

            ScheduleUpdate(UnityEngine.Random.Range(_minRange, _maxRange), false);
        }

        GameObject NextDecoration(GameObject[] decorSet) {
            // The integer Range excludes its upper bound, so the index runs from 0 to Length − 1;
            // the same object can come up twice in a row.
            return decorSet [UnityEngine.Random.Range (0, decorSet.Length)];
        }

        protected override void OnScheduledUpdate() {
            base.OnScheduledUpdate();

            if (_currentDecoration.activeSelf
                && _currentDecoration.transform.position.x < View.Unit.transform.position.x - 30) {

                _currentDecoration.SetActive(false);
            }

            if (!_currentDecoration.activeSelf) {
                _currentDecoration = NextDecoration(_decorationSet);
                
                // Only x is moved; each decoration keeps its own authored height.
                _currentDecoration.transform.position = 
                    new Vector2(View.Unit.transform.position.x + 100f, _currentDecoration.transform.position.y);

                _currentDecoration.SetActive(true);
            }

            // Rescheduling with a fresh random delay keeps the checks going and varies the spacing
            // between decorations.
            ScheduleUpdate(UnityEngine.Random.Range(_minRange, _maxRange), false);
        }
    }

    // Frente
    public sealed class FrontDecorationSpawnCommand : DecorationSpawnCommand
    {
        public FrontDecorationSpawnCommand() {
        }

        protected override void ChooseDecorationSet() {
            _decorationSet = View.FrontDecorationSet;
        }
    }

    // Chao
    public sealed class GroundDecorationSpawnCommand : DecorationSpawnCommand
    {
        public GroundDecorationSpawnCommand() {
        }

        protected override void ChooseDecorationSet() {
            _decorationSet = View.GroundDecorationSet;
        }
    }

    public class HillsBackDecorationSpawnCommand : DecorationSpawnCommand
    {
        public HillsBackDecorationSpawnCommand() {
        }

        protected override void ChooseDecorationSet() {
            _decorationSet = View.HillsBackDecorationSet;
        }
    }

    public class HillsFrontDecorationSpawnCommand : DecorationSpawnCommand
    {
        public HillsFrontDecorationSpawnCommand() {
        }

        protected override void ChooseDecorationSet() {
            _decorationSet = View.HillsFrontDecorationSet;
        }
    }

     public sealed class TileReplicatorCommand : GameState
    {
        public TileReplicatorCommand() {
        }

        protected override void OnStart(object[] args) {
            base.OnStart(args);

            foreach (var tileReplicator in Controller.View.TileReplicators) {
                tileReplicator.AssignUnit(Controller.View.Unit);
            }
        }

        /// <summary>
        /// Ends this command as soon as its resources are released.
        /// </summary>
        protected override void OnReleaseResources() {
            base.OnReleaseResources();
            FinishCommand(true);
        }
    }
}
