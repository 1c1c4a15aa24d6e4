/*
 * Launches one rocket pattern: args[0] indexes the configured rocket templates, and each offset in
 * the chosen template moves the view's rocket at the same position to 125 units ahead of the unit
 * and prepares it. Scheduled updates retire rockets that fall 30 units behind the unit, counting
 * each one as a dodge. The command finishes once none are left.
 */
using System.Collections.Generic;
using UnityEngine;
using RBR.UI.Game.States;
using RBR.UI.Game.Obstacles;
using RBR.Config;

namespace RBR.UI.Game.Commands
{
    // Rocket
    public class RocketSpawnCommand : GameState
    {
        Queue<RocketController> _rockets = new Queue<RocketController>();

        public RocketSpawnCommand() {
        }

        protected override void OnStart(object[] args) {
            base.OnStart(args);

            var index = (int)args[0];
            var rocketTemplate = AppController.Instance.RocketsConfig.RocketTemplates[index];
            for (int i = 0; i < rocketTemplate.Rockets.Count; i++) {
                // Rockets are reused by position, so the view needs at least as many rockets as
                // the largest template has offsets.
                var rocket = View.Rockets[i];
                rocket.View.Unit = View.Unit;
                rocket.gameObject.transform.position = 
                    rocketTemplate.Rockets[i] + new Vector3(View.Unit.transform.position.x + 125f, 0f, 0f);
                rocket.gameObject.SetActive(true);
                rocket.PrepareRocket();

                _rockets.Enqueue(rocket);
            }

            ScheduleUpdate(0.1f, true);
        }

        protected override void OnScheduledUpdate() {
            base.OnScheduledUpdate();
            
            // Only the head of the queue is tested, so a rocket waits until every rocket queued
            // before it has passed.
            while (_rockets.Count > 0
                   && _rockets.Peek().transform.position.x < View.Unit.transform.position.x - 30f) {

                _rockets.Peek().gameObject.SetActive(false);
                _rockets.Dequeue();

                Controller.Model.Dodges ++;
                Controller.Model.SetChanged();
            }

            if (_rockets.Count == 0) {
                FinishCommand(true);
            }
        }
    }
}
