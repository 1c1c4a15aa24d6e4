/*
 * Runs one plane wave: OnStart flags planes as active, hands the wave index from args[0] to the
 * view's plane set, and listens for the set's events. Each shot plane adds a dodge to the model.
 * When the set deactivates, the flag clears, the handlers detach and the command finishes. Forward
 * boost halves plane fly speed, both at setup and for planes already flying.
 */
using UnityEngine;
using RBR.UI.Game.States;
using RBR.UI.Game.Obstacles.Plane;

namespace RBR.UI.Game.Commands
{
    // Plane
    public sealed class PlaneSpawnCommand : GameState
    {
        PlaneSetController _planeSet;

        public PlaneSpawnCommand() {
        }

        protected override void OnStart(object[] args) {
            base.OnStart(args);

			Controller.IsPlanesActive = true;
            Controller.ForwardBoost += OnForwardBoost;
            
            _planeSet = View.Planes;
            _planeSet.PlanesDeactived += OnPlaneSetDeactivated;
            _planeSet.PlanesShot += OnPlanesShot;
            _planeSet.SetupPlanes((int)args[0], Controller.IsForwardBoostactive ? 0.5f : 1f);
        }

        private void OnPlaneSetDeactivated() {
			Controller.IsPlanesActive = false;

            _planeSet.PlanesDeactived -= OnPlaneSetDeactivated;
            _planeSet.PlanesShot -= OnPlanesShot;
            FinishCommand(true);
        }
        
        private void OnPlanesShot() {
            Controller.Model.Dodges ++;
            Controller.Model.SetChanged();
        }

        void OnForwardBoost(bool isBoostActive) {
            foreach (var plane in _planeSet.ActivePlanes) {
                plane.FlySpeedMultiplier = isBoostActive ? 0.5f : 1f;
            }
        }

        /// <summary>
        /// Detaches every handler attached in OnStart, which covers a release that comes before the
        /// set deactivates.
        /// </summary>
        protected override void OnReleaseResources() {
            base.OnReleaseResources();
            Controller.ForwardBoost -= OnForwardBoost;
            _planeSet.PlanesDeactived -= OnPlaneSetDeactivated;
            _planeSet.PlanesShot -= OnPlanesShot;
        }
    }
}
