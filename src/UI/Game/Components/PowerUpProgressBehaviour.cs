/*
 * Shows a fill bar only while the unit holds a power-up and fills it with the share of time left;
 * e.g. FinishAt 10, now 7 and Duration 5 give 0.6.
 */
using UnityEngine;
using UnityEngine.UI;
using SyroLio.UI;

namespace RBR.UI.Game.Components
{
    public sealed class PowerUpProgressBehaviour : UIViewWithModel<GameModel>
    {
        public Image PowerUpImage;

        public PowerUpProgressBehaviour() {
        }

        protected override void OnModelChanged() {
            base.OnModelChanged();

            gameObject.SetActive(Model.Unit.PowerUp != null);
        }

        void LateUpdate () {
            if (Model.Unit.PowerUp != null) {
                var powerUp = Model.Unit.PowerUp;
                PowerUpImage.fillAmount = (powerUp.FinishAt - Time.time) / powerUp.Duration;
            }
        }
    }
}
