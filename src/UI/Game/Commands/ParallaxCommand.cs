/*
 * Moves every parallax layer on each frame the unit has moved. It places the layer at the unit's
 * distance advanced since start, minus the layer's speed times the unit's speed multiplier times
 * an elapsed time that grows by 0.02 per moving frame.
 */
using UnityEngine;
using RBR.UI.Game.States;

namespace RBR.UI.Game.Commands
{
	// Parallax
	public sealed class ParallaxCommand : GameState
	{
		private float _initialUnitX;
		private float _lastUnitX;
		private float _startTime;
		private float _currentTime;

		public ParallaxCommand() {
		}

		protected override void OnStart(object[] args) {
			base.OnStart(args);

			_initialUnitX = Controller.View.Unit.transform.position.x;

			_startTime = Time.time;
            _currentTime = Time.time;
		}

        private void LateUpdate() {
            var currentAdvancedX = Controller.View.Unit.transform.position.x - _initialUnitX;
            // Frames without movement return early, so the elapsed time freezes and the layers
            // stay put.
            if (_lastUnitX == currentAdvancedX) {
                return;
            }

            _currentTime += 0.02f;
            _lastUnitX = currentAdvancedX;
            foreach (var parallaxLayer in Controller.View.ParallaxLayers) {
                // Adding this displacement to x sets x to advanced − Speed × multiplier × elapsed;
                // e.g. advanced 10, speed 2, multiplier 1 and elapsed 1 give x = 8.
                var layerDisplacement = currentAdvancedX - parallaxLayer.transform.position.x - parallaxLayer.Speed * Controller.View.Unit.Model.SpeedMultiplier * (_currentTime - _startTime);
                parallaxLayer.transform.position = new Vector3 (parallaxLayer.transform.position.x + layerDisplacement, parallaxLayer.transform.position.y, parallaxLayer.transform.position.z);
            }
        }

        protected override void OnReleaseResources() {
            base.OnReleaseResources();
            FinishCommand(true);
        }
	}
}
