/*
 * Base for pickups tagged PowerUp. It holds the model, and subclasses override OnApply to affect
 * the unit.
 */
using RBR.UI.Game.Unit;
using UnityEngine;

namespace RBR.UI.Game.PowerUps
{
    public class PowerUpBehaviour : MonoBehaviour
    {
        public const string TAG = "PowerUp";

        public PowerUpModel Model;

        protected virtual void OnApply(UnitController controller)
        {
        }
    }
}
