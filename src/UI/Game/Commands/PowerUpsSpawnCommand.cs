/*
 * Places the power-up passed in args[0] 100 units ahead of the unit at height 0 and shows it; each
 * scheduled update checks whether it has fallen 30 units behind the unit, and if so hides it and
 * finishes the command.
 */
using UnityEngine;
using RBR.UI.Game.States;
using RBR.UI.Game.PowerUps;

namespace RBR.UI.Game.Commands
{
    // Power Up
    public sealed class PowerUpsSpawnCommand : GameState
    {
        private PowerUpBehaviour _currentPowerUp;
        
        public PowerUpsSpawnCommand() {
        }

        protected override void OnStart(object[] args) {
            base.OnStart(args);
            
            // args[0] must be a PowerUpBehaviour, or the cast throws.
            _currentPowerUp = (PowerUpBehaviour)args [0];
            _currentPowerUp.gameObject.transform.position = 
                new Vector2(View.Unit.transform.position.x + 100f, 0f);
            _currentPowerUp.gameObject.SetActive(true);

            ScheduleUpdate(0.1f, true);
        }

        protected override void OnScheduledUpdate() {
            base.OnScheduledUpdate();

            if (_currentPowerUp.gameObject.transform.position.x < View.Unit.transform.position.x - 30f) {
                _currentPowerUp.gameObject.SetActive(false);

                FinishCommand(true);
            }
        }
    }
}
